/*
 * Pure formulas for the fair. They give the timings of clerk actions from their abilities (base
 * plus add), the outcome of a fight, and the rewards from rank and sales.
 */
using System.Collections.Generic;
using UnityEngine;

//展会的公式
public static class FairFormulaUtility
{
    //巴士出发的整点（到站还要一小时）：下一个整点起每FAIR_BUS_INTERVAL小时一班，到站都在闭展之前，至少一班
    public static List<int> GetVisitorBusInterval()
    {
        List<int> list = new List<int>();
        // At hour 9 the buses leave at 10, 13 and 16, and 19 is dropped because 20 is not below
        // 18. The do-while always adds one hour, so at hour 17 the list is just 18.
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
        // Restock 12 gives 6 − 6 = 0, which is clamped to 1.
        return Mathf.Max(1, 6 - (cDA.restock + cDA.addRestock) * 0.5f);
    }

    //破坏货箱的秒数，搬运越高越快，至少3秒：搬运3为7秒
    public static float FairDestructionBoxTime(ClerkData cDA)
    {
        return Mathf.Max(3, 10 - (cDA.carry + cDA.addCarry));
    }

    //修货箱的秒数，整理越高越快，至少2秒：整理4为6秒
    public static float FairFixBoxTime(ClerkData cDA)
    {
        return Mathf.Max(2, 8 - (cDA.arrange + cDA.addArrange) * 0.5f);
    }

    //门前抢客的秒数，口才越高越快，至少3秒：口才4为6秒
    public static float FairRobGuest(ClerkData cDA)
    {
        return Mathf.Max(3, 10 - (cDA.eloq + cDA.addEloq));
    }

    //抢走的热度：口才的两倍
    public static int FairRobGuestHeat(ClerkData cDA)
    {
        return (cDA.eloq + cDA.addEloq) * 2;
    }

    //打架：速度加搬运高的赢，一样时防守方赢
    public static ClerkData FairBattle(ClerkData attacker, ClerkData defender)
    {
        int atk = attacker.speed + attacker.addSpeed + attacker.carry + attacker.addCarry;
        int def = defender.speed + defender.addSpeed + defender.carry + defender.addCarry;
        // An attacker at 4 + 3 = 7 against a defender at 5 + 2 = 7 is a tie, so the defender wins.
        return atk > def ? attacker : defender;
    }

    //奖励：前三名有名次奖励（第1名3份，第2名2份，第3名1份），再按销量加
    public static int FairRewardFame(int sellRank, int sellCount)
    {
        // Rank 1 with 95 sold gives 3 × 10 + 9 = 39 fame; rank 4 or lower gets only the sales
        // part.
        return RankBonus(sellRank) * 10 + sellCount / 10;
    }

    public static int FairRewardMoney(int sellRank, int sellCount)
    {
        // Rank 2 with 30 sold gives 2 × 500 + 300 = 1300 money.
        return RankBonus(sellRank) * 500 + sellCount * 10;
    }

    public static int FairRewardCoin(int sellRank, int sellCount)
    {
        return RankBonus(sellRank) + sellCount / 50;
    }

    private static int RankBonus(int sellRank)
    {
        return Mathf.Max(0, 4 - sellRank);
    }
}
