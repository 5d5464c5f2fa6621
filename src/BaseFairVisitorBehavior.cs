/*
 * Same pooling and per-frame fun step as the clerk base, keyed by FairVisitorBehaviorType. The
 * difference is in MoveToPos, which takes its speed from the visitor entity's moveSpeed instead of
 * a constant and flips the sprite toward the direction of travel. Visitor subclasses chain moves
 * by passing the next step as the callback, and EnterBehavior must set visitorEty before any move
 * helper reads it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for pooled fair visitor behaviours: fun holds the step run every Update, and the move
/// helpers make the callback the next step once the target x is reached.
/// </summary>
public class BaseFairVisitorBehavior
{
    private static Dictionary<FairVisitorBehaviorType, List<BaseFairVisitorBehavior>> behaviorPool = new Dictionary<FairVisitorBehaviorType, List<BaseFairVisitorBehavior>>();
    public FairVisitorBehaviorType type;
    protected FairVisitorEntity visitorEty;
    protected System.Action fun;
    private float targetX;
    private float moveDir;
    private Vector2 oriPos;
    private System.Action callBackFun;

    public BaseFairVisitorBehavior()
    {
    }

    private static BaseFairVisitorBehavior GetNewBehavior(FairVisitorBehaviorType type)
    {
        switch (type)
        {
            case FairVisitorBehaviorType.getDown:
                return new FVGetDownBehavior();
            case FairVisitorBehaviorType.shopping:
                return new FVShoppingBehavior();
            case FairVisitorBehaviorType.payment:
                return new FVPaymentBehavior();
            case FairVisitorBehaviorType.leave:
                return new FVLeaveBehavior();
        }
        // Unlisted types get a base instance with no step.
        return new BaseFairVisitorBehavior();
    }

    //同类型的行为先进先出地复用
    public static BaseFairVisitorBehavior GetBehavior(FairVisitorBehaviorType type)
    {
        List<BaseFairVisitorBehavior> list;
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseFairVisitorBehavior>();
            behaviorPool.Add(type, list);
        }
        // Requesting a type whose pool is empty always builds a fresh object, so the pool only
        // grows through RecoveryBehavior.
        if (list.Count == 0)
            return GetNewBehavior(type);
        BaseFairVisitorBehavior behavior = list[0];
        list.RemoveAt(0);
        return behavior;
    }

    public static void RecoveryBehavior(BaseFairVisitorBehavior behavior)
    {
        List<BaseFairVisitorBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseFairVisitorBehavior>();
            behaviorPool.Add(behavior.type, list);
        }
        list.Add(behavior);
    }

    public void Update()
    {
        if (fun != null)
            fun();
    }

    public virtual void EnterBehavior(FairVisitorEntity _visitorEty)
    {
        visitorEty = _visitorEty;
    }

    public virtual void ExitBehavior()
    {
        visitorEty = null;
        fun = null;
        callBackFun = null;
    }

    //走到所在一侧的边上（x ±440）
    protected void MoveToBackstage(System.Action _moveCallBackFun)
    {
        // A visitor standing at x 0 goes to -440.
        MoveToPos(visitorEty.transform.anchoredPosition.x > 0 ? 440 : -440, _moveCallBackFun);
    }

    protected void MoveToPos(float _targetX, System.Action _moveCallBackFun)
    {
        targetX = _targetX;
        oriPos = visitorEty.transform.anchoredPosition;
        // Speed is read once, when the move starts; changing moveSpeed mid-walk has no effect
        // until the next MoveToPos.
        moveDir = _targetX > oriPos.x ? visitorEty.moveSpeed : -visitorEty.moveSpeed;
        // The sprite is flipped when walking toward larger x.
        visitorEty.SetFlipX(moveDir > 0);
        callBackFun = _moveCallBackFun;
        fun = MoveFun;
    }

    //到达后回调从下一帧起成为每帧的步骤
    private void MoveFun()
    {
        oriPos.x += Time.deltaTime * moveDir;
        if (moveDir > 0 ? oriPos.x >= targetX : oriPos.x <= targetX)
        {
            oriPos.x = targetX;
            // A null callback leaves fun null, so after arriving the visitor stands still until
            // something else sets a step.
            fun = callBackFun;
            callBackFun = null;
        }
        // Writing the whole stored vector keeps y at the value it had when the move began.
        visitorEty.transform.anchoredPosition = oriPos;
    }
}
