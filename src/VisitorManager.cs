/*
 * Picks a uniformly random visitor id among one group's configs; an empty group makes the list
 * indexer throw.
 */
using System.Collections.Generic;
using UnityEngine;

//顾客群体
public class VisitorManager
{
    //该群体里随机一位顾客的ID
    public int GetRandomVisitorIdWithType(int type)
    {
        List<VisitorVO> list = BaseSingle<ConfigManager>.GetInstance().GetVOList<VisitorVO>().FindAll(v => v.type == type);
        return list[Random.Range(0, list.Count)].id;
    }
}
