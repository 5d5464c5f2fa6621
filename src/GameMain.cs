using UnityEngine;

/// <summary>
/// The start: the MonoBehaviour the engine runs. It builds the UI root, loads the config, begins a
/// new game and enters the street, whose top bar opens the storefront; every frame it ticks the
/// runners and the game clock.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        GameRunner.CurrMainRunner = this;

        RectTransform uiRoot = new GameObject("UIRoot").transform as RectTransform;
        UIManager uiManager = BaseSingle<UIManager>.GetInstance();
        uiManager.NormalLayer = NewLayer(uiRoot, "NormalLayer");
        uiManager.PopLayer = NewLayer(uiRoot, "PopLayer");
        UITools.BlackScreenLayer = NewLayer(uiRoot, "BlackScreenLayer");
        UITools.PoolLayer = NewLayer(uiRoot, "PoolLayer");

        BaseSingle<ConfigManager>.GetInstance().LoadConfig();
        BaseSingle<GameManager>.GetInstance().NewGame();
        BaseSingle<SceneController>.GetInstance().EnterScene(StreetSC.SceneName, 1);
    }

    void Update()
    {
        GameRunner.UpdateRunners(Time.deltaTime);
        BaseSingle<GameManager>.GetInstance().UpdateGameTime(Time.deltaTime);
    }

    private static RectTransform NewLayer(RectTransform uiRoot, string name)
    {
        RectTransform layer = new GameObject(name).transform as RectTransform;
        layer.SetParent(uiRoot, false);
        return layer;
    }
}
