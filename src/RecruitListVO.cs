//招聘渠道配置数据
public class RecruitListVO : BaseVO
{
    public string title;
    public int time;//天数
    public int costMoney;
    public int costCoin;
    public string icon;

    /// <summary>
    /// Fills the fields from one config row, reading each cell as text and parsing it. A cost cell
    /// without '|' throws at temp[1].
    /// </summary>
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.time = int.Parse(jsonData["time"].ToString());
        this.icon = jsonData["icon"].ToString();
        // cost is "money|coin".
        string[] temp = jsonData["cost"].ToString().Split('|');
        costMoney = int.Parse(temp[0]);
        costCoin = int.Parse(temp[1]);
    }
}
