/*
 * Holds one plan row. name, type, value, time and desc are copied, while the cost and condition
 * cells are split into integer pairs with different separators.
 */
using UnityEngine;

//促销方案配置
public class PlanVO : BaseVO
{
    public string name;//名称
    public int type;//类型 1 促销 2培训 3补货 4雇员 5.活动
    public int value;//方案数值
    public int time;//持续时间

    public int costMoney;//方案开展花费 钱
    public int costCoin;

    public int conditionType;//解锁条件
    public int conditionValue;

    public string desc;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.value = int.Parse(jsonData["value"].ToString());
        this.time = int.Parse(jsonData["time"].ToString());
        this.desc = jsonData["desc"].ToString();

        string[] temp;
        string costVal = jsonData["cost"].ToString();
        // cost is money|coin, e.g. 300|5, or 0 for free, which sets both fields to zero.
        if (costVal != "0")
        {
            temp = costVal.Split('|');
            costMoney = int.Parse(temp[0]);
            costCoin = int.Parse(temp[1]);
        }
        else
        {
            costCoin = 0;
            costMoney = 0;
        }

        costVal = jsonData["condition"].ToString();
        temp = costVal.Split(',');
        // condition is type,value or a lone type; with a lone type, conditionValue is left
        // unchanged.
        if (temp.Length == 2)
        {
            conditionType = int.Parse(temp[0]);
            conditionValue = int.Parse(temp[1]);
        }
        else
        {
            conditionType = int.Parse(temp[0]);
        }
    }
}
