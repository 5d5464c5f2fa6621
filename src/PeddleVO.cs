/*
 * Holds one sales pitch table for an NPC and a prop: a success rate plus success and failure
 * effect dictionaries, each parsed from key,value pairs joined by '|'.
 */
using System.Collections.Generic;
using UnityEngine;

//推销配置数据
public class PeddleVO : BaseVO
{
    public int npcID;
    public int propsID;
    public int rate;//成功率
    public Dictionary<int, int> successEff;//成功效果
    public Dictionary<int, int> failEff;//失败效果

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.npcID = int.Parse(jsonData["npcID"].ToString());
        this.propsID = int.Parse(jsonData["props"].ToString());
        this.rate = int.Parse(jsonData["rate"].ToString());

        successEff = new Dictionary<int, int>();
        string effVal = jsonData["successEff"].ToString();
        string[] temp, temp1;
        // The value 0 means no effects and leaves successEff empty; 1,5|2,-3 gives {1:5, 2:-3}. A
        // repeated key makes Add throw.
        if (effVal != "0")
        {
            temp = effVal.Split('|');
            foreach (var item in temp)
            {
                temp1 = item.Split(',');
                successEff.Add(int.Parse(temp1[0]), int.Parse(temp1[1]));
            }
        }

        failEff = new Dictionary<int, int>();
        effVal = jsonData["failEff"].ToString();
        // failEff uses the same format and 0 sentinel as successEff.
        if (effVal != "0")
        {
            temp = effVal.Split('|');
            foreach (var item in temp)
            {
                temp1 = item.Split(',');
                failEff.Add(int.Parse(temp1[0]), int.Parse(temp1[1]));
            }
        }
    }
}
