/*
 * Holds the conversation variants for one id. EncodeJson splits content on '@' into groups and
 * each group on '|' into lines, and GetRandomConvContent hands back one whole group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConvContentVO : BaseVO
{
    public List<List<string>> contentList;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());

        contentList = new List<List<string>>();
        List<string> temp1;
        // Split always yields at least one piece, so contentList is never empty after parsing,
        // even for an empty cell.
        string[] temp = jsonData["content"].ToString().Split('@');
        string[] temp2;
        foreach (var item in temp)
        {
            temp1 = new List<string>();
            temp2 = item.Split('|');
            foreach (var item2 in temp2)
            {
                temp1.Add(item2);
            }
            contentList.Add(temp1);
        }
    }

    public List<string> GetRandomConvContent()
    {
        // The int upper bound is exclusive, so every group is reachable; the caller receives the
        // stored list itself.
        return contentList[Random.Range(0, contentList.Count)];
    }
}
