/*
 * Holds a floor's index and its case slots, an empty list at first.
 */
using System.Collections.Generic;

//一层楼的数据
public class StoreFloorEntityData : BaseVO
{
    public int floorIndex;
    public List<StoreInsideCaseEntityData> caseList = new List<StoreInsideCaseEntityData>();
}
