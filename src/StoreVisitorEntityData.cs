/*
 * Holds a visitor's runtime state in the store: its info data, landing floor, feedback, and three
 * dictionaries for walk targets, basket contents and visited cases.
 */
using UnityEngine;
using System.Collections.Generic;

//访客实体数据
public class StoreVisitorEntityData : BaseVO
{
    public StoreVisitorInfoData sviDA;//访客信息数据
    public int floorIndex;//落地楼层层数
    public int feedback;//访客反馈值

    public Dictionary<StoreCaseBoxEntityData, int> targetDic;//目标箱子列表 - 走路目的目标
	public Dictionary<int, int> shoppingDic; //购物篮道具ID与购买数量
    //保存参观过的真柜
    public Dictionary<StoreInsideCaseEntityData, int> visitCaseDic;
   
    public override void CleanUp()
    {
        base.CleanUp();

        // Each dictionary is null-checked, so CleanUp also runs on visitors whose dictionaries
        // were never created, and a second call finds them already null.
        if (shoppingDic != null)
        {
            shoppingDic.Clear();
            shoppingDic = null;
        }


        if (targetDic != null)
        {
            targetDic.Clear();
            targetDic = null;
        }

        if (visitCaseDic != null)
        {
            visitCaseDic.Clear();
            visitCaseDic = null;
        }

        sviDA = null;
    }
}
