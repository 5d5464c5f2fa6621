using System.Collections.Generic;

/// <summary>
/// One floor theme condition cell, "type,value": type 1 needs at least value built cases on the
/// floor, type 2 at least value different kinds of built cases.
/// </summary>
public class BaseFloorConditionData
{
    public int type;
    public int value;

    public BaseFloorConditionData(string config)
    {
        string[] temp = config.Split(',');
        type = int.Parse(temp[0]);
        value = int.Parse(temp[1]);
    }

    public bool Compare(StoreFloorEntityData fDA)
    {
        int count = 0;
        HashSet<int> kinds = new HashSet<int>();
        foreach (StoreInsideCaseEntityData cDA in fDA.caseList)
        {
            if (cDA.HasCase() && !cDA.IsBuilding)
            {
                count++;
                kinds.Add(cDA.caseID);
            }
        }
        if (type == 1)
            return count >= value;
        return kinds.Count >= value;
    }
}
