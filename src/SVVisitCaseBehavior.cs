/*
 * Visitor behavior that takes a random case from visitCaseDic and walks to it. If the case has a
 * visit function that admits the visitor, it hides the visitor's image for the visit time and then
 * gathers the rewards that ExitCase returns. The steps chain through the inherited fun delegate:
 * FindCase, a move, VisitCase, then Wait, which ends in findNeed. visitCase stays set from
 * choosing a case until the visit ends, and ExitBehavior uses that to show the image again and
 * call ExitCase.
 */
using SCFunction;
using UnityEngine;
using System.Collections.Generic;

public class SVVisitCaseBehavior : BaseStoreVisitorBehavior
{
    //用于参观的箱子
    private StoreInsideCaseEntityData caseEtyDA;
    //caseEtyDA中可以被参拜的功能
    private SCBaseVisitCaseFunctionData visitCase;

    private float visitTime;

    public SVVisitCaseBehavior()
    {
        type = StoreVisitorBehaviorType.visitCase;
    }

    public override void EnterBehavior(StoreVisitorEntity _visitorEty)
    {
        base.EnterBehavior(_visitorEty);

        fun = FindCase;
    }

    public override void ExitBehavior()
    {
        caseEtyDA = null;

        if (visitCase != null)
        {
            visitorEty.assets.ShowUI();
            //保证出去后，退出游览功能
            visitCase.ExitCase(visitorEty);
            visitCase = null;
        }

        base.ExitBehavior();
    }

    private void FindCase()
    {
        if (visitorEty.data.visitCaseDic.Count <= 0)
        {
            //没有可参拜的箱子了
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
            return;
        }

        List<StoreInsideCaseEntityData> boxList = new List<StoreInsideCaseEntityData>(visitorEty.data.visitCaseDic.Keys);
        caseEtyDA = boxList[Random.Range(0, boxList.Count)];
        // The chosen case is removed so the same visitor doesn't visit it again.
        visitorEty.data.visitCaseDic.Remove(caseEtyDA);

        //判断箱子功能是否需要参拜
        if (caseEtyDA.IsVisitCase)
        {
            //需要参拜
            visitCase = caseEtyDA.function as SCBaseVisitCaseFunctionData;

            //判断目标箱子和自己是否在一个层
            if (visitorEty.layerIndex != caseEtyDA.GetCaseLayer() || visitorEty.floorIndex != caseEtyDA.floorIndex)
            {
                //不在一个层上
                MoveToBackstage(MoveToCaseLayerCallBack);
            }
            else
            {
                // Only the parity of caseIndex matters: an even index stands at -150, an odd one
                // at 150.
                float posX = visitorEty.GetCasePosX(caseEtyDA.caseIndex);
                MoveToPos(posX, MoveToCaseCallBack);
            }
        }
        else
        {
            //不需要参拜
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }

    private void MoveToCaseLayerCallBack()
    {
        visitorEty.ChangeLayer(caseEtyDA.floorIndex, caseEtyDA.GetCaseLayer());
        float posX = visitorEty.GetCasePosX(caseEtyDA.caseIndex);
        MoveToPos(posX, MoveToCaseCallBack);
    }

    private void MoveToCaseCallBack()
    {
        // EnterCase is called only while the case is still active, because the && stops at the
        // first false; a refusal sends the visitor back to findNeed.
        if (caseEtyDA.IsActivity && visitCase.EnterCase(visitorEty))
        {
            //参拜物品
            fun = VisitCase;
            //到目标
            visitTime = visitCase.GetVisitTime();

            // The image stays hidden while inside; every exit path calls ShowUI again.
            visitorEty.assets.HideUI();
        }
        else
        {
            visitCase = null;
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }

    private void VisitCase()
    {
        visitTime -= Time.deltaTime;
        if (visitTime <= 0f)
        {
            // ExitCase returns a reward dictionary or null.
            Dictionary<string, int> dic = visitCase.ExitCase(visitorEty);

            float waitTime = 0f;

            if (dic != null)
            {
                // Each reward entry adds 0.3 seconds: two entries give 0.6, then 1.1 with the 0.5
                // added below.
                waitTime = 0.3f * dic.Count;

                if(dic.ContainsKey("coin"))
                {
                    // The case 6 and case 8 talks play only when the rewards include coin.
                    if(caseEtyDA.caseID == 6)
                    {
                        GameEntityTalkUtility.ShowVisitor_VisitCase6_Talk(visitorEty);
                    }
                    if (caseEtyDA.caseID == 8)
                    {
                        GameEntityTalkUtility.ShowVisitor_VisitCase8_Talk(visitorEty);
                    }
                }

                if (dic.ContainsKey("addPraise"))
                {
                    visitorEty.data.feedback += dic["addPraise"];
                }
                // Started after the rewards are read: FlyTips empties dic at once when the visitor's
                // floor is not on screen.
                GameRunner.CurrMainRunner.StartCoroutine(FlyTips(dic));
            }
            visitorEty.assets.ShowUI();
            visitCase = null;

            fun = Wait;
            // visitTime is reused as the countdown for Wait.
            this.visitTime = waitTime + 0.5f;
        }
    }

    /// <summary>
    /// KickOutCase clears visitCase without calling ExitCase, so ExitBehavior won't call it again;
    /// Wait then counts down whatever is left in visitTime.
    /// </summary>
    public void KickOutCase()
    {
        visitorEty.assets.ShowUI();
        visitCase = null;

        fun = Wait;
    }

    private void Wait()
    {
        // The countdown ends with findNeed, as in the other behaviors.
        visitTime -= Time.deltaTime;
        if (visitTime <= 0f)
        {
            visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
        }
    }
}
