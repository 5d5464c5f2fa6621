/*
 * Holds one prop's configuration read from JSON, plus values derived from it. EncodeJson copies
 * the integer columns and computes profit and an averaged total. It also expands the audience cell
 * into a type-to-demand dictionary, tracking the sum and the type with the highest demand.
 * ColorName, TypeName and TypeColorName build display strings.
 */
using System.Collections.Generic;
using UnityEngine;


public class PropsVO : BaseVO
{
    public string name;
    public string icon;
    public int type;//类型 - 高端 低端 展示道具，爆点道具 等(策划)

    public int cost;//成本
    public int price;//售价
    public int profit;//利润额
    public int appearance;//外观
    public int quality;//品位
    public int level;//道具的级别1,2,3
    public Dictionary<int, int> audience;//群体需求
    public int topAudienceType;//最高需求的用户类型
	public int totalAudience;//总人数
    public int supplierID;//经销商ID
	public int relation;//关系值-解锁条件
    public int signCost;//签约价
    public int pop;
    public int like;
    public int heat;
    public int total;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.icon = jsonData["icon"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());

        this.level = int.Parse(jsonData["level"].ToString());
        this.pop = int.Parse(jsonData["pop"].ToString());
        this.like = int.Parse(jsonData["like"].ToString());//偏好值
        this.heat = int.Parse(jsonData["heat"].ToString());//热度 装饰面积
        this.cost = int.Parse(jsonData["cost"].ToString());
        this.price = int.Parse(jsonData["price"].ToString());
        this.appearance = int.Parse(jsonData["appearance"].ToString());
        this.quality = int.Parse(jsonData["quality"].ToString());
        this.supplierID = int.Parse(jsonData["supplierID"].ToString());
		this.relation = int.Parse(jsonData["relation"].ToString());
        this.signCost = int.Parse(jsonData["signCost"].ToString());
        // profit is negative when cost exceeds price, and it feeds into total below.
        this.profit = this.price - this.cost;
        this.audience = new Dictionary<int, int>();
		this.totalAudience = 0;
        string[] temp;
        // topAudVal starts at 0, so only positive demands can set topAudienceType; if none is
        // positive, the field keeps its prior value.
        int topAudVal = 0;
        int audVal, audType;
        string audienceVal = jsonData["audience"].ToString();
        // 0 means no audience data; otherwise entries are type_value joined by commas. For
        // 1_30,2_50,3_50, totalAudience is 130 and topAudienceType is 2, because only a strictly
        // larger value replaces the top, so ties keep the earlier type.
        if (audienceVal != "0")
        {
            temp = audienceVal.Split(',');
            foreach (var item in temp)
            {
                string[] temp1 = item.Split('_');
                audType = int.Parse(temp1[0]);
                audVal = int.Parse(temp1[1]);
                if (audVal > topAudVal)
                {
                    this.topAudienceType = audType;
                    topAudVal = audVal;
                }
                // A repeated type makes Add throw.
                this.audience.Add(audType, audVal);
				this.totalAudience += audVal;
            }
        }

        // Integer division truncates toward zero: appearance 10, quality 20 and profit 31 sum to
        // 61, giving total 20.
        this.total = (appearance + quality + profit) / 3;//美观 品味 利润相加得出总值
    }

    /* 表示名称的示例
	 * <color=#ff0000ff>文本</color> 
	 */
    public string ColorName
    {
        get
        {
            // The tag is chosen by type, whereas TypeName and TypeColorName switch on level;
            // unknown values fall back to the case 1 tag.
            switch (type)
            {
                case 1:
                    return "<color=#00ff00>" + name + "</color>";
                case 2:
                    return "<color=#00deff>" + name + "</color>";
                case 3:
                    return "<color=#ffcc00>" + name + "</color>";
                default:
                    return "<color=#00ff00>" + name + "</color>";
            }
        }
    }

    //类型名称
    public string TypeName
    {
        get
        {
            // Level 1 and any unknown level both give the ordinary label.
            switch (level)
            {
                case 1:
                    return "普通商品";
                case 2:
                    return "特约商品";
                case 3:
                    return "明星商品";
                default:
                    return "普通商品";
            }
        }
    }

    public string TypeColorName
    {
        get
        {
            // Gives the same labels as TypeName, each wrapped in the same color tag.
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>普通商品</color>";
                case 2:
                    return "<color=#00ff00>特约商品</color>";
                case 3:
                    return "<color=#00ff00>明星商品</color>";
                default:
                    return "<color=#00ff00>普通商品</color>";
            }
        }
    }


}
