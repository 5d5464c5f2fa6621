/// <summary>
/// A talent config entry; loading from JSON reads only its id.
/// </summary>
public class TalentVO : BaseVO
{
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
    }
}
