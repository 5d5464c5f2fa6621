//店员公式
public static class ClerkFormulaUtility
{
    private static readonly string[] eduNames = { "", "初中", "高中", "大专", "本科" };//按eduType
    private static readonly int[] rankScores = { 9, 7, 5, 3 };//S A B C 的最低分，更低为D
    private static readonly string[] rankNames = { "S", "A", "B", "C", "D" };
    private static readonly string[] rankColors = { "#ff6600", "#cc00ff", "#00deff", "#00ff00", "#ffffff" };

    public static string EduToString(ClerkData cDA)
    {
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
        return cDA.baseLV * cDA.eduType * 5;
    }

    private static int ScoreRankIndex(int score)
    {
        int i = 0;
        while (i < rankScores.Length && score < rankScores[i])
        {
            i++;
        }
        return i;
    }
}
