/*
 * Lets a front case act as a checkout. SCPaymentBehavior assigns clerkDA and hands the counter a
 * visitor, and GetPaymentTime reads that clerk's cashier skill. CompletePayment books the sale and
 * clears isPaymenting, so the clerk can take the next visitor in line.
 */
using System.Collections.Generic;
using UnityEngine;

//结帐台功能：在门前柜上，店员守着时为排队的客人结账
public class SCBaseCounterFunctionData : SCBaseFunctionData
{
    public bool isPaymenting;//正在为客人结账
    public StoreFrontCaseEntityData sfcEtyDA;
    public ClerkData clerkDA;//守着结帐台的店员

    //结账的秒数，店员收银能力越高越快，至少1秒：收银4为3秒
    public float GetPaymentTime()
    {
        // Each cashier point saves half a second: a total of 10 gives 0, which is raised to the
        // 1-second floor.
        return Mathf.Max(1, 5 - (clerkDA.cashier + clerkDA.addCashier) * 0.5f);
    }

    //卖出购物篮：收钱、记销量和利润，返回收到的钱的飘字
    public Dictionary<string, int> CompletePayment(StoreVisitorEntity visitorEty)
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        int money = 0;
        foreach (KeyValuePair<int, int> item in visitorEty.data.shoppingDic)
        {
            StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(item.Key);
            spiDA.saleCount += item.Value;
            spiDA.saleProfit += spiDA.pVO.profit * item.Value;
            money += spiDA.pVO.price * item.Value;
        }
        // Clearing the basket means a second call pays nothing.
        visitorEty.data.shoppingDic.Clear();
        gameMgr.Money += money;
        isPaymenting = false;

        Dictionary<string, int> tips = new Dictionary<string, int>();
        tips.Add("addMoney", money);
        return tips;
    }
}
