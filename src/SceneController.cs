using System;
using System.Collections.Generic;

/// <summary>
/// The current scene. A scene class is named after its scene ("Street" -> StreetSC) and made once.
/// </summary>
public class SceneController
{
    public SceneVO currSceneVO;
    private BaseScene currScene;
    private Dictionary<string, BaseScene> sceneDic = new Dictionary<string, BaseScene>();

    //离开当前场景，进入sceneName场景，场景数据为sceneId
    public void EnterScene(string sceneName, int sceneId)
    {
        if (currScene != null)
        {
            currScene.ExitScene();
        }
        currSceneVO = BaseSingle<ConfigManager>.GetInstance().GetSceneVO(sceneId);
        if (!sceneDic.TryGetValue(sceneName, out currScene))
        {
            currScene = (BaseScene)Activator.CreateInstance(Type.GetType(sceneName + "SC"));
            sceneDic.Add(sceneName, currScene);
        }
        currScene.EnterScene();
    }
}
