/*
 * Describes one display facility read from a JSON config row. EncodeJson copies the scalar
 * columns, then expands the audience cell into two dictionaries. ColorName and LevelName turn
 * level into rich-text color tags for UI labels. Every numeric column must hold an integer, or
 * int.Parse throws and the whole row fails.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CaseVO : BaseVO
{
    public string name;
    public string desc;
    public int level;
    public int type;//设置类型 - 1围栏，2照片，3明星，4车
    public int subtype;//子类型
    public string assets;//模型
    public string boxAssets;//模型
    public Dictionary<int, int> audience;//荐品群体
    public int limit;//上限 - 区属品类上限
    public int addPop;//增加的人气值

    public string effect;//设施的品德展示效果
    public string rangeEff;  //设施的荐品效果

    public string effRange;//设施效果的范围类型
    public int maintain;//维护费
    public int condition;//设施解锁条件
    public string size;//展示柜的尺寸 2_2_2 长_宽_高  格式为 1_1_1 或者 3_1_1 设施高度不要超过  3
    public int maxCount;//柜子内道具摆放数量/或车辆最大承载数量
    public int price;//设施价格  全局的设置在globleConfigXX.xlsx中
    public int caseSupplierID;
    public string feedbackText;//品德展示反馈评估值

    /// <summary>
    /// Feedback amount per audience index, filled from the third part of each audience entry; like
    /// audience, it only holds nonzero entries.
    /// </summary>
    public Dictionary<int, int> audFeedback;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.type = int.Parse(jsonData["type"].ToString());
        this.subtype = int.Parse(jsonData["subtype"].ToString());
        this.assets = jsonData["assets"].ToString();
        // The JSON column is named box, not boxAssets.
        this.boxAssets = jsonData["box"].ToString();
        this.condition = int.Parse(jsonData["condition"].ToString());
        this.maintain = int.Parse(jsonData["maintain"].ToString());
        this.size = jsonData["size"].ToString();
        this.maxCount = int.Parse(jsonData["maxCount"].ToString());
        this.effect = jsonData["effect"].ToString();
        this.price = int.Parse(jsonData["price"].ToString());
        this.caseSupplierID = int.Parse(jsonData["caseSupplierID"].ToString());
        this.level = int.Parse(jsonData["level"].ToString());
        this.feedbackText = jsonData["feedbackText"].ToString();
        this.addPop = int.Parse(jsonData["addPop"].ToString());
        this.limit = int.Parse(jsonData["limit"].ToString());
        this.effRange = jsonData["effRange"].ToString();
        this.rangeEff = jsonData["rangeEff"].ToString();

        // Both dictionaries are created fresh on every parse, so they are empty rather than null
        // when the cell is -1.
        audience = new Dictionary<int, int>();
        audFeedback = new Dictionary<int, int>();

        string audienceVal = jsonData["audience"].ToString();
        // The value -1 means no audience. Otherwise the cell holds comma-separated
        // index_audience_feedback triples, e.g. 2_5_0,3_0_4 gives audience {2:5} and audFeedback
        // {3:4}.
        if (audienceVal != "-1")
        {
            string[] temp = audienceVal.Split(',');
            foreach (var item in temp)
            {
                // Each entry needs three underscore parts or indexing throws, and an index that
                // lands twice in the same dictionary makes Add throw.
                string[] temp1 = item.Split('_');
                int index = int.Parse(temp1[0]);
                int value = int.Parse(temp1[1]);
                // Zero values are skipped independently, so an index can appear in one dictionary
                // and not the other.
                if (value != 0)
                    audience.Add(index, value);
                value = int.Parse(temp1[2]);
                if (value != 0)
                    audFeedback.Add(index, value);
            }
        }
    }

    public string ColorName
    {
        get
        {
            // Levels 1 to 3 each pick their own color tag; any other level falls back to the level
            // 1 tag.
            switch (level)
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

    public string LevelName
    {
        get
        {
            // Uses the same level mapping as ColorName but returns a fixed colored grade label
            // instead of the name.
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>普通设施</color>";
                case 2:
                    return "<color=#00deff>中级设施</color>";
                case 3:
                    return "<color=#ffcc00>高级设施</color>";
                default:
                    return "<color=#00ff00>普通设施</color>";
            }
        }
    }
}
