/*
 * Returns a new random visitor walking speed from 150 to 200 on each call.
 */
using UnityEngine;

//游戏的公式
public static class GameFormulaUtility
{
    //顾客走路的速度，每人不同
    public static float StoreVisitorMoveSpeed()
    {
        return Random.Range(150f, 200f);
    }
}
