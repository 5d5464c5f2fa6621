/*
 * Holds one case supplier row read from JSON: id and location are parsed as integers, name and
 * icon are copied as text, and the name_1 column is kept as npcName.
 */
using UnityEngine;

public class CaseSupplierVO : BaseVO
{
    public string name;
    public string npcName;
    public string icon;
    public int location;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.npcName = jsonData["name_1"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.location = int.Parse(jsonData["location"].ToString());
    }
    
}
