/*
 * Describes one prop combination. EncodeJson reads the combo id list and its effect, then puts the
 * ids in ascending order. CheckMatching tests whether a given set of prop ids covers the combo.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsComboVO : BaseVO
{
    public string comboFlag;//互动条件

    public List<int> comboIDList; //组合互动的道具ID

    //组合效果
    public BaseEffectData effect;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.comboFlag = jsonData["combo"].ToString();
        string val = jsonData["effect"].ToString();
        effect = new BaseEffectData(val);
        this.comboIDList = new List<int>();
        // Every comma piece must be an integer; an empty cell makes int.Parse throw.
        string[] temp = comboFlag.Split(',');
        foreach (var item in temp)
        {
            this.comboIDList.Add(int.Parse(item));
        }
        //整理id排序从小到大,并返回字符串
        this.comboIDList.Sort();
        // comboFlag is replaced by a value built from the sorted list, so it no longer depends on
        // the order of ids in the cell.
        this.comboFlag = ListToString<int>(this.comboIDList, ",");
    }

    /// <summary>
    /// 检验传入的List是否符合组合
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public bool CheckMatching(List<int> idList)
    {
        // Order and extra ids in idList do not matter, but every combo id must appear, e.g. combo
        // 2,5 matches [5,7,2] but not [2,7].
        for (int i = 0; i < comboIDList.Count; i++)
        {
            if (idList.IndexOf(comboIDList[i]) == -1)
            {
                return false;
            }
        }
        return true;
    }
}
