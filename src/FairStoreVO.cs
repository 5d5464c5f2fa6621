/*
 * Holds one store grade for the fair: a link to the next grade through nextId, fixed participant
 * ids and a display color.
 */
using System.Collections.Generic;
using UnityEngine;

//评定商店等级数据
public class FairStoreVO : BaseVO
{
    public string name;
    public string icon;
    public Color color;
    public int nextId;//下级商店ID
    public List<int> clerkList;//参展店员ID列表
    public List<int> propsList;//参展道具ID列表

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.nextId = int.Parse(jsonData["next"].ToString());
        clerkList = new List<int>();
        // The grade always has exactly two clerk ids and three prop ids, read from fixed columns
        // in order.
        clerkList.Add(int.Parse(jsonData["clerk1"].ToString()));
        clerkList.Add(int.Parse(jsonData["clerk2"].ToString()));

        propsList = new List<int>();
        propsList.Add(int.Parse(jsonData["prop1"].ToString()));
        propsList.Add(int.Parse(jsonData["prop2"].ToString()));
        propsList.Add(int.Parse(jsonData["prop3"].ToString()));

        // R, G and B are 0 to 255 integers scaled to Unity's 0 to 1 range, with alpha left at 1,
        // e.g. 255,128,0 becomes roughly (1, 0.502, 0).
        color = new Color(int.Parse(jsonData["R"].ToString()) / 255f, int.Parse(jsonData["G"].ToString()) / 255f, int.Parse(jsonData["B"].ToString()) / 255f);
    }
}
