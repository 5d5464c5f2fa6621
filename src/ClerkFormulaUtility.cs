/*
 * Derives work speeds, stamina costs, durations, hiring costs and rank labels from a clerk's
 * attributes. Each attribute formula adds the base value to its add-bonus and clamps the result
 * with Mathf.Max, so strong clerks hit a floor rather than going to zero or below.
 */
using UnityEngine;

//店员的公式
public static class ClerkFormulaUtility
{
    private static readonly string[] eduNames = { "", "初中", "高中", "大专", "本科" };//按eduType
    /// <summary>
    /// Ranks are checked from highest to lowest, so the first minimum the score reaches decides the
    /// rank.
    /// </summary>
    private static readonly int[] rankScores = { 9, 7, 5, 3 };//S A B C 的最低分，更低为D
    private static readonly string[] rankNames = { "S", "A", "B", "C", "D" };
    private static readonly string[] rankColors = { "#ff6600", "#cc00ff", "#00deff", "#00ff00", "#ffffff" };

    //布置展柜每秒的进度（到1完成），整理能力越高越快：整理4为0.09，约11秒
    public static float StoreClerkBuildingSpeed(ClerkData cDA)
    {
        // For example, arrange 2 with addArrange 1 gives 0.08 per second, so the case takes 12.5
        // seconds.
        return 0.05f + (cDA.arrange + cDA.addArrange) * 0.01f;
    }

    public static int ClerkBuildingCaseAddExp()
    {
        return 10;
    }

    //布置一次减少的体力，整理能力越高越省力，至少5
    public static int Get布置减少体力(ClerkData cDA)
    {
        // Arrange 3 costs 20 - 6 = 14; at arrange 8 or more the formula gives 4 or less and is
        // held at 5.
        return Mathf.Max(5, 20 - (cDA.arrange + cDA.addArrange) * 2);
    }

    //卸一车货的秒数，搬运能力越高越快，至少2秒：搬运3为7秒
    public static float StoreClerkDischargeCargoTime(ClerkData cDA)
    {
        // Carry 8 or more reaches the 2-second floor.
        return Mathf.Max(2, 10 - (cDA.carry + cDA.addCarry));
    }

    public static int ClerkDischargeCargoAddExp()
    {
        return 5;
    }

    //上架或收货一次减少的体力，补货能力越高越省力，至少5
    public static int Get上架收货减少体力(ClerkData cDA)
    {
        // Restock 3 costs 14; restock 8 or more is held at 5.
        return Mathf.Max(5, 20 - (cDA.restock + cDA.addRestock) * 2);
    }

    public static string EduToString(ClerkData cDA)
    {
        // eduType indexes the array directly, so a value outside 0 to 4 throws
        // IndexOutOfRangeException.
        return eduNames[cDA.eduType];
    }

    //按分数段上色
    public static string AddClerkScoreRankColor(int score, string str)
    {
        return "<color=" + rankColors[ScoreRankIndex(score)] + ">" + str + "</color>";
    }

    public static string ClerkScoreRank(int score)
    {
        return rankNames[ScoreRankIndex(score)];
    }

    //签约花费的金币：等级越高、学历越高越贵
    public static int GetClerkSignCost(ClerkData cDA)
    {
        // Level 2 with eduType 3 costs 30; an eduType of 0 makes the cost 0.
        return cDA.baseLV * cDA.eduType * 5;
    }

    private static int ScoreRankIndex(int score)
    {
        // Score 8 fails 9, passes 7 and returns 1 (A); a score below 3 runs through all four
        // minimums and returns 4 (D).
        int i = 0;
        while (i < rankScores.Length && score < rankScores[i])
        {
            i++;
        }
        return i;
    }
}
