/*
 * Visitor behavior that picks one case box at random from the visitor's targetDic, walks to it,
 * going through the backstage first when the box is on another floor or layer, buys from it and
 * then waits before switching to findNeed. Each step runs through the inherited fun delegate and
 * sets the next one. While a box is targeted, any OnPropsChange on it sends the visitor to
 * findNeed; ExitBehavior removes that listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class SVShoppingBehavior : BaseStoreVisitorBehavior
{
    private StoreCaseBoxEntityData targetBox;
    private int targetPID;

    private float waitTime;

    public SVShoppingBehavior()
    {
        type = StoreVisitorBehaviorType.shopping;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        // Shopping indexes a list built from targetDic, so the dictionary needs at least one
        // entry.
        Shopping();
    }

    public override void ExitBehavior()
    {
        if (targetBox != null)
        {
            targetBox.OnPropsChange.RemoveListener(OnPropsChangeHandle);
            targetBox = null;
        }
        base.ExitBehavior();
    }

    private void Shopping()
    {
        List<StoreCaseBoxEntityData> boxList = new List<StoreCaseBoxEntityData>(visitorEty.data.targetDic.Keys);
        targetBox = boxList[Random.Range(0, boxList.Count)];
        targetPID = visitorEty.data.targetDic[targetBox];
        // The chosen box is taken out of targetDic so a later shopping pass picks a different one.
        visitorEty.data.targetDic.Remove(targetBox);

        fun = MoveToCaseBox;

        targetBox.OnPropsChange.AddListener(OnPropsChangeHandle);
    }

    private void OnPropsChangeHandle(EventData e)
    {
        visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
    }

    private void MoveToCaseBox()
    {
        //判断目标和自己是否在同一层
        if (visitorEty.layerIndex != targetBox.GetCaseLayer() || visitorEty.floorIndex != targetBox.floorIndex)
        {
            //没在同一层
            fun = MoveToCasePropsLayer;
        }
        else
        {
            // A random offset of up to 30 either way spreads visitors standing at the same box.
            float posX = visitorEty.GetPropsPosX(targetBox) + UnityEngine.Random.Range(-30f, 30f);
            MoveToPos(posX, MoveToCasePropsCallBack);
        }
    }

    private void MoveToCasePropsLayer()
    {
        GameEntityTalkUtility.ShowVisitor_Walk_Shopping_Talk(visitorEty);

        MoveToBackstage(MoveToCasePropsLayerCallBack);
    }

    private void MoveToCasePropsLayerCallBack()
    {
        // After the backstage walk the visitor is moved onto the box's floor and layer, then walks
        // to it.
        visitorEty.ChangeLayer(targetBox.floorIndex, targetBox.GetCaseLayer());
        float posX = visitorEty.GetPropsPosX(targetBox) + UnityEngine.Random.Range(-30f, 30f);
        MoveToPos(posX, MoveToCasePropsCallBack);
    }

    private void MoveToCasePropsCallBack()
    {
        // On arrival the box may have closed or changed products; either case gives up and goes
        // back to findNeed.
        if (!targetBox.IsActivity || targetBox.propsID != targetPID)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
            return;
        }

        StorePropsInfoData info = targetBox.spiDA;
        Dictionary<string, int> dic = new Dictionary<string, int>();

        int visitorType = visitorEty.visitorType;

        //购买物品数量
        int buyCount = Mathf.CeilToInt(targetBox.Heat * 0.2f);
        // The int Random.Range excludes its max: Heat 12 gives ceil(2.4) = 3, so 1 or 2 items are
        // wanted; Heat 5 gives 1, so exactly 1.
        buyCount = Random.Range(1, buyCount);

        int boughtCount = 0;

        // This local shadows the field, which is only set at the end.
        float waitTime = 0f;

        if (info.caseCount > 0)
        {
            // The visitor gets at most the stock: wanting 3 with 2 in the case buys 2.
            boughtCount = Mathf.Min(buyCount, info.caseCount);

            // shoppingDic is keyed by product ID and gets one entry per product bought.
            visitorEty.data.shoppingDic.Add(targetPID, boughtCount);

            targetBox.itemUI.SubProps(boughtCount);

            dic.Add(info.pVO.icon, boughtCount);

            waitTime += 0.3f * boughtCount;

            // The talk depends on whether the visitor's type is the box's TopAudienceType.
            if (targetBox.TopAudienceType == visitorType)
            {
                GameEntityTalkUtility.ShowVisitor_Shopping_AddFame_Talk(visitorEty);
            }
            else
            {
                GameEntityTalkUtility.ShowVisitor_Shopping_NoFame_Talk(visitorEty);
            }
        }

        int addPraise = 0;

        //feedback balance
        //没买够想要的
        if(buyCount > boughtCount && !targetBox.CCHasFeedBackSafe)
        {
            // The shortage feedback counts only when fewer were bought than wanted and
            // CCHasFeedBackSafe is false; its return value adds to the praise.
            addPraise += BaseSingle<FeedbackManager>.GetInstance().Add购物数量Feedback(visitorEty.data.sviDA.vVO.icon, visitorEty.data.floorIndex);

            GameEntityTalkUtility.ShowVisitor_NoProps_Talk(visitorEty);
        }

        // CCFeedBack is indexed by visitor type; only a positive value adds praise.
        int sysFeedBack = targetBox.CCFeedBack[visitorEty.visitorType];
        if(sysFeedBack > 0)
        {
            addPraise += sysFeedBack;
            BaseSingle<FeedbackManager>.GetInstance().Add商品满意Feedback(visitorEty.data.sviDA.vVO.icon, visitorEty.data.floorIndex, sysFeedBack);
        }

        if (addPraise != 0)
        {
            // The tip dictionary holds icon names with counts plus this fixed "addPraise" key.
            dic.Add("addPraise", addPraise);
            visitorEty.data.feedback += addPraise;
            waitTime += 0.3f;
        }

        if (dic.Count > 0)
        {
            GameRunner.CurrMainRunner.StartCoroutine(FlyTips(dic));
        }

        fun = Wait;

        // Example: 2 bought plus praise gives 0.6 + 0.3 + 0.5 = 1.4 seconds before findNeed.
        this.waitTime = waitTime + 0.5f;
    }

    private void Wait()
    {
        // The field is counted down by the frame time each Update.
        waitTime -= Time.deltaTime;

        if (waitTime <= 0f)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }
}
