/*
 * Drives a fair visitor's shopping loop as a chain of steps in fun. Shopping picks and removes a
 * random target box from targetDic. The visitor walks there, detouring through the backstage and a
 * layer change when it is in another store or layer. It buys a random amount if the box still
 * offers the item, waits one second and loops. With no targets left it switches to payment if
 * anything was bought, otherwise to leave.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 购物
/// </summary>
public class FVShoppingBehavior : BaseFairVisitorBehavior
{
    /// <summary>
    /// 逛店目标箱子
    /// </summary>
    private FairStoreBoxEntityData targetBox;
    /// <summary>
    /// 逛店目标物品
    /// </summary>
    private int targetPID;
    /// <summary>
    /// 等待时间
    /// </summary>
    private float waitTime;

    public FVShoppingBehavior()
    {
        this.type = FairVisitorBehaviorType.shopping;
    }

    public override void EnterBehavior(FairVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);
        fun = Shopping;
    }

    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }

    private void Shopping()
    {
        if (visitorEty.data.targetDic.Count > 0)
        {
            List<FairStoreBoxEntityData> keys = new List<FairStoreBoxEntityData>(visitorEty.data.targetDic.Keys);
            // Random.Range with int bounds excludes the max, so every key can be chosen; removing
            // the entry keeps it from being picked again.
            targetBox = keys[UnityEngine.Random.Range(0, keys.Count)];
            targetPID = visitorEty.data.targetDic[targetBox];
            visitorEty.data.targetDic.Remove(targetBox);
            fun = MoveToCaseBox;
        }
        else if (visitorEty.data.shoppingDic.Count > 0)
        {
            visitorEty.ChangeBehavior(FairVisitorBehaviorType.payment);
        }
        else
        {
            visitorEty.ChangeBehavior(FairVisitorBehaviorType.leave);
        }
    }

    private void MoveToCaseBox()
    {
        // A direct walk needs the visitor to be on layer 0 of the box's own store; otherwise the
        // next step first goes through MoveToBackstage and a layer change.
        if (visitorEty.storeIndex != targetBox.storeIndex || visitorEty.layerIndex != 0)
        {
            fun = MoveToCasePropsLayer;
            return;
        }
        float targetX = visitorEty.mgr.GetStoreBoxPos(targetBox.storeIndex, targetBox.boxIndex) + UnityEngine.Random.Range(30f, 60f);
        MoveToPos(targetX, MoveToCasePropsCallBack);
    }

    private void MoveToCasePropsLayer()
    {
        MoveToBackstage(MoveToCasePropsLayerCallBack);
    }

    private void MoveToCasePropsLayerCallBack()
    {
        visitorEty.ChangeLayer(targetBox.storeIndex, 0);
        float targetX = visitorEty.mgr.GetStoreBoxPos(targetBox.storeIndex, targetBox.boxIndex) + UnityEngine.Random.Range(30f, 60f);
        MoveToPos(targetX, MoveToCasePropsCallBack);
    }

    private void MoveToCasePropsCallBack()
    {
        fun = null;
        FairStoreEntityData fStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(targetBox.storeIndex);
        FairPropsInfoData fPropsInfo = fStoreDA.GetFairPropsInfoData(targetPID);
        Dictionary<string, int> tips = new Dictionary<string, int>();
        // The amount is Random.Range(1, ceil(Heat * 0.2)) with an exclusive max: Heat 20 gives
        // ceil(4) = 4 and a roll of 1 to 3, later capped by store stock.
        int val = Mathf.CeilToInt(targetBox.Heat * 0.2f);
        val = UnityEngine.Random.Range(1, val);
        int buyVal = 0;
        // A purchase needs the box to still hold the wanted item, stock above zero, the item's
        // case position to equal this box's "store,box" string, and an active box.
        if (targetBox.propsID == targetPID
            && fPropsInfo.storeCount > 0
            && fPropsInfo.caseBoxPos == targetBox.storeIndex + "," + targetBox.boxIndex
            && targetBox.IsActivity)
        {
            buyVal = Mathf.Min(val, fPropsInfo.storeCount);
            visitorEty.data.shoppingDic.Add(targetPID, buyVal);
            targetBox.itemUI.SubProps(buyVal);
            tips.Add(fPropsInfo.pVO.icon, buyVal);
        }
        // Tips only fly for store 0; elsewhere the dictionary is dropped.
        if (tips.Count > 0 && fStoreDA.storeIndex == 0)
        {
            GameRunner.CurrMainRunner.StartCoroutine(FlyTips(tips));
        }
        else
        {
            tips.Clear();
            tips = null;
        }
        // Bought or not, the visitor pauses one second before Shopping picks the next target.
        fun = Wait;
        waitTime = 1;
    }

    private void Wait()
    {
        waitTime -= Time.deltaTime;
        if (waitTime <= 0)
        {
            fun = Shopping;
        }
    }

    private IEnumerator FlyTips(Dictionary<string, int> tips)
    {
        Transform parent = visitorEty.assets.transfrom.parent;
        Vector2 pos = visitorEty.assets.transfrom.anchoredPosition;
        pos.y += 100;
        // Keys addFame and addPraise get popularity and rating tips, and any other key is an icon
        // name. Each tip is placed 100 above the visitor and moved to tipsLayer keeping its world
        // position. It is destroyed after one second, and the next one follows half a second
        // later.
        foreach (var item in tips.Keys)
        {
            RectTransform tip;
            if (item == "addFame")
            {
                tip = StoreEntityTipsUI.GetNewPopTipEntity(tips[item]);
            }
            else if (item == "addPraise")
            {
                tip = StoreEntityTipsUI.GetNewRatingTipEntity(tips[item]);
            }
            else
            {
                tip = StoreEntityTipsUI.GetNewPropsTipEntity(item, tips[item]);
            }
            tip.SetParent(parent);
            tip.anchoredPosition = pos;
            tip.localScale = Vector3.one;
            tip.SetParent(visitorEty.mgr.storeUI.tipsLayer, true);
            GameObject.Destroy(tip.gameObject, 1);
            yield return new WaitForSeconds(0.5f);
        }
        tips.Clear();
    }
}
