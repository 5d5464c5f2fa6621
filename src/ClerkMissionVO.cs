/*
 * Holds one clerk training plan read from JSON. Scalar columns are copied directly, the cost cell
 * is split into costMoney and costCoin, and the award cell becomes an attribute-to-bonus
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

//店员进修计划配置
public class ClerkMissionVO : BaseVO
{
    public string title;//标题
    public int type; //类型
    public int time; //进修时间
    public int costMoney;//金钱消耗
    public int costCoin;//原石消耗

    public string icon;
    public string desc;//描述

    public int condition;//条件

    public Dictionary<int, int> award;//属性奖励加成
    public string ability;//能力

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.time = int.Parse(jsonData["time"].ToString());
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());

        // cost must be two integers joined by '|', money first, e.g. 500|10 gives costMoney 500
        // and costCoin 10; a single value makes temp[1] throw.
        string[] temp = jsonData["cost"].ToString().Split('|');
        costMoney = int.Parse(temp[0]);
        costCoin = int.Parse(temp[1]);

        award = new Dictionary<int, int>();
        // award holds "attr,value" pairs separated by '|'; a cell with no pair leaves award empty.
        string[] temp1 = jsonData["award"].ToString().Split('|');
        // Only the first segment is tested for a comma, so once it has one, every segment must be
        // an attr,value pair; a repeated attr makes Add throw.
        if (temp1[0].Contains(","))
        {
            string[] temp2;
            foreach (var item in temp1)
            {
                temp2 = item.Split(',');
                award.Add(int.Parse(temp2[0]), int.Parse(temp2[1]));
            }
        }

        ability = jsonData["ability"].ToString();
    }
}
