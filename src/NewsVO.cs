/*
 * Holds one news item. Text columns are copied, content becomes a list of '|' separated pieces,
 * and the time and condition cells are split into integer pairs.
 */
using System.Collections.Generic;
using UnityEngine;

//通知新闻数据
public class NewsVO : BaseVO
{
    public string title;
    public List<string> contentList;
    public string effect;

    public string beginTips;//新闻开始时的心声
    public string endTips;//新闻结束时的心声
    public int replayInterval;//重播间隔
    public int effectDuration;//效果持续时间
    public int weight;//优先级

    public int conditionType;//条件类型
    public int conditionValue;//条件成立值

    public int delay;//延迟开始的时间

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.effect = jsonData["effect"].ToString();
        this.beginTips = jsonData["beginTips"].ToString();
        this.endTips = jsonData["endTips"].ToString();
		// weight and delay must be plain integers or int.Parse throws.
		this.weight = int.Parse(jsonData["weight"].ToString());
		this.delay = int.Parse(jsonData["delay"].ToString());

        this.contentList = new List<string>();
        // An empty cell still yields one empty piece in contentList.
        string[] temp = jsonData["content"].ToString().Split('|');
        foreach (var item in temp)
        {
            this.contentList.Add(item);
        }

        // time is "replay,duration", read into replayInterval and effectDuration.
        string[] temp1 = jsonData["time"].ToString().Split(',');
        replayInterval = int.Parse(temp1[0]);
        effectDuration = int.Parse(temp1[1]);

        string condVal = jsonData["condition"].ToString();
        // The condition cell is type,value, or -1 for none.
        if (condVal != "-1")
        {
            string[] temp2 = condVal.Split(',');
            conditionType = int.Parse(temp2[0]);
            conditionValue = int.Parse(temp2[1]);
        }
        else
        {
            // With no condition, conditionType is -1 and conditionValue keeps whatever it held,
            // which is 0 on a new object.
            conditionType = -1;
        }
    }
}
