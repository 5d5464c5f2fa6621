using System.Collections.Generic;
using UnityEngine;

//展会的公式
public static class FairFormulaUtility
{
    //巴士出发的整点（到站还要一小时）：下一个整点起每FAIR_BUS_INTERVAL小时一班，到站都在闭展之前，至少一班
    public static List<int> GetVisitorBusInterval()
    {
        List<int> list = new List<int>();
        int hour = BaseSingle<GameManager>.GetInstance().GetCurrHour() + 1;
        do
        {
            list.Add(hour);
            hour += GameConst.FAIR_BUS_INTERVAL;
        } while (hour + 1 < GameConst.FAIR_CLOSE_HOUR);
        return list;
    }

    //开箱上架的秒数，补货能力越高越快，至少1秒：补货4为4秒
    public static float FairClerkShelvesTime(ClerkData cDA)
    {
        return Mathf.Max(1, 6 - (cDA.restock + cDA.addRestock) * 0.5f);
    }
}
