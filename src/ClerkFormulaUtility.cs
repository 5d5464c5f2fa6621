using UnityEngine;

//店员的公式
public static class ClerkFormulaUtility
{
    //布置展柜每秒的进度（到1完成），整理能力越高越快：整理4为0.09，约11秒
    public static float StoreClerkBuildingSpeed(ClerkData cDA)
    {
        return 0.05f + (cDA.arrange + cDA.addArrange) * 0.01f;
    }

    public static int ClerkBuildingCaseAddExp()
    {
        return 10;
    }

    //布置一次减少的体力，整理能力越高越省力，至少5
    public static int Get布置减少体力(ClerkData cDA)
    {
        return Mathf.Max(5, 20 - (cDA.arrange + cDA.addArrange) * 2);
    }

    //卸一车货的秒数，搬运能力越高越快，至少2秒：搬运3为7秒
    public static float StoreClerkDischargeCargoTime(ClerkData cDA)
    {
        return Mathf.Max(2, 10 - (cDA.carry + cDA.addCarry));
    }

    public static int ClerkDischargeCargoAddExp()
    {
        return 5;
    }

    //上架或收货一次减少的体力，补货能力越高越省力，至少5
    public static int Get上架收货减少体力(ClerkData cDA)
    {
        return Mathf.Max(5, 20 - (cDA.restock + cDA.addRestock) * 2);
    }
}
