//顾客配置数据
public class VisitorVO : BaseVO
{
    public string name;
    public string icon;
    public int type;//顾客群体
    public int topFeedback;//最高评价

    /// <summary>
    /// Every field is read as text and then parsed, so a non-numeric id, type or topFeedback makes
    /// int.Parse throw a FormatException.
    /// </summary>
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.topFeedback = int.Parse(jsonData["topFeedback"].ToString());
    }
}
