//场景配置数据
public class SceneVO : BaseVO
{
    public string assets;//建筑图

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.assets = jsonData["assets"].ToString();
    }
}
