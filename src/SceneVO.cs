//场景配置数据
public class SceneVO : BaseVO
{
    public string name;
    public string assets;//建筑图

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        // Reads id, name and assets from one config row; id must parse as an int.
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.assets = jsonData["assets"].ToString();
    }
}
