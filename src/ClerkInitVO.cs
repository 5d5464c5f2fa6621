/*
 * Holds weighted random tables for the level and education of new clerks from one talent source.
 * EncodeJson builds key-to-weight dictionaries and weight totals, and the two draw methods pick a
 * key against those totals, so EncodeJson must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClerkInitVO : BaseVO
{
    public int source;//人才源

    public int maxLevelValue;
    public Dictionary<int, int> levelDic;//等级概率

    public int maxEduValue;
    public Dictionary<int, int> eduDic;//学历概率

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.source = int.Parse(jsonData["source"].ToString());

        levelDic = new Dictionary<int, int>();
        maxLevelValue = 0;
        // The cell holds key,weight pairs joined by '|'; a repeated key makes Add throw.
        string[] temp = jsonData["level"].ToString().Split('|');
        foreach (var item in temp)
        {
            string[] result = item.Split(',');
            levelDic.Add(int.Parse(result[0]), int.Parse(result[1]));
            maxLevelValue += int.Parse(result[1]);
        }

        eduDic = new Dictionary<int, int>();
        maxEduValue = 0;
        temp = jsonData["edu"].ToString().Split('|');
        foreach (var item in temp)
        {
            string[] result = item.Split(',');
            eduDic.Add(int.Parse(result[0]), int.Parse(result[1]));
            maxEduValue += int.Parse(result[1]);
        }

        // The row is indexed by its source value rather than by an id column.
        this.id = this.source;
    }

    //获取随机的等级
    public int GetRandomLevel()
    {
        int weight = 0;
        // Int Random.Range excludes the maximum, so rn runs from 0 to total-1, and weights are
        // subtracted in key order until rn fits. With 1:50, 2:30, 3:20 and rn 65, subtracting 50
        // leaves 15, which is below 30, so the result is 2.
        int rn = Random.Range(0, maxLevelValue);
        foreach (var key in levelDic.Keys)
        {
            weight = levelDic[key];
            if (rn < weight)
            {
                return key;
            }else{
                rn -= weight;
            }
        }
        // Reached only when no weight absorbs rn, such as when every weight is zero.
        return 0;
    }

    //获取随机的学历等级
    public int GetRandomEdu()
    {
        int weight = 0;
        // This is the same weighted draw, over eduDic and maxEduValue.
        int rn = Random.Range(0, maxEduValue);
        foreach (var key in eduDic.Keys)
        {
            weight = eduDic[key];
            if (rn < weight)
            {
                return key;
            }else{
                rn -= weight;
            }
        }
        return 0;
    }
}
