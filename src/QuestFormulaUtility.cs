/*
 * Builds a new list on each call, holding every props entry in GameManager that reports IsOnSell,
 * in dictionary order.
 */
using System.Collections.Generic;

//任务的公式
public static class QuestFormulaUtility
{
    //已上架的道具
    public static List<StorePropsInfoData> GetOnCaseProps()
    {
        List<StorePropsInfoData> list = new List<StorePropsInfoData>();
        foreach (StorePropsInfoData spiDA in BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values)
        {
            if (spiDA.IsOnSell)
                list.Add(spiDA);
        }
        return list;
    }
}
