/*
 * Holds one floor style. Its effect and condition cells are split on '|', and each piece goes to a
 * BaseEffectData or BaseFloorConditionData constructor. CompareCondition then tests a floor
 * against every parsed condition.
 */
using System.Collections.Generic;
using UnityEngine;

//楼风格配置数据
public class FloorThemeVO : BaseVO
{
    public string name;
    public string assets;
    public List<BaseEffectData> effectList;
    public string effText;//界面显示文字

    public List<BaseFloorConditionData> condList;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.assets = jsonData["assets"].ToString();
        this.effText = jsonData["effText"].ToString();
        effectList = new List<BaseEffectData>();
        string[] temp = jsonData["effect"].ToString().Split('|');
        foreach (var item in temp)
        {
            effectList.Add(new BaseEffectData(item));
        }

        condList = new List<BaseFloorConditionData>();
        // Split returns at least one piece, so condList always has an entry after parsing, even
        // from an empty cell.
        temp = jsonData["condition"].ToString().Split('|');
        foreach (var item in temp)
        {
            condList.Add(new BaseFloorConditionData(item));
        }
    }

    /// <summary>
    /// Returns false at the first condition whose Compare fails, and true only when all of them
    /// pass.
    /// </summary>
    public bool CompareCondition(StoreFloorEntityData fDA)
    {
        foreach (var item in condList)
        {
            if (!item.Compare(fDA))
            {
                return false;
            }
        }
        return true;
    }
}
