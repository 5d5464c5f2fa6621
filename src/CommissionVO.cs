/*
 * Holds one commission skill row. The effect cell is a min,max pair parsed with the invariant
 * culture, so 0.1,0.3 gives effMinValue 0.1 and effMaxValue 0.3 whatever the device's decimal
 * separator.
 */
using System.Globalization;
using UnityEngine;

public class CommissionVO : BaseVO
{
    public string name;
    public string icon;//技能类型图标
    public string desc;//描述

    public float effMinValue;//效果最小下限
    public float effMaxValue;//效果上限

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.desc = jsonData["desc"].ToString();

        string effVal = jsonData["effect"].ToString();
        string[] effs = effVal.Split(',');
        this.effMinValue = float.Parse(effs[0], CultureInfo.InvariantCulture);
        this.effMaxValue = float.Parse(effs[1], CultureInfo.InvariantCulture);
    }
}
