/*
 * Keeps one static pool per FairClerkBehaviorType. GetBehavior hands out the oldest recovered
 * instance or builds a new subclass, and RecoveryBehavior appends an instance back. Each frame
 * Update runs whatever delegate fun holds; subclasses either set fun directly or call MoveToPos,
 * which makes MoveFun the step until the clerk reaches targetX. EnterBehavior must run before the
 * move helpers because they read clerkEty, and ExitBehavior clears the entity and both delegates
 * before the instance is reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for pooled fair clerk behaviours: fun holds the step run every Update, and the move helpers
/// make the callback the next step once the target x is reached.
/// </summary>
public class BaseFairClerkBehavior
{
    /// <summary>
    /// Horizontal units per second; at a deltaTime of 0.02 a clerk moves 3 units a frame, so a
    /// 440-unit walk takes about 147 frames.
    /// </summary>
    private const float MOVE_SPEED = 150;
    private static Dictionary<FairClerkBehaviorType, List<BaseFairClerkBehavior>> behaviorPool = new Dictionary<FairClerkBehaviorType, List<BaseFairClerkBehavior>>();
    public FairClerkBehaviorType type;
    protected FairClerkEntity clerkEty;
    protected System.Action fun;
    private float targetX;
    private float moveDir;
    private Vector2 oriPos;
    private System.Action moveCallBackFun;

    public BaseFairClerkBehavior()
    {
    }

    private static BaseFairClerkBehavior GetNewBehavior(FairClerkBehaviorType type)
    {
        switch (type)
        {
            case FairClerkBehaviorType.wait:
                return new FCWaitBehavior();
            case FairClerkBehaviorType.payment:
                return new FCPaymentBehavior();
            case FairClerkBehaviorType.shelves:
                return new FCShelvesBehavior();
            case FairClerkBehaviorType.fixBox:
                return new FCFixBoxBehavior();
            case FairClerkBehaviorType.robGuest:
                return new FCRobGuestBehavior();
            case FairClerkBehaviorType.destructionBox:
                return new FCDestructionBoxBehavior();
            case FairClerkBehaviorType.dizzy:
                return new FCDizzyBehavior();
            case FairClerkBehaviorType.defense:
                return new FCDefenseBehavior();
        }
        // Types without a case get a plain base behaviour whose fun stays null, so its Update does
        // nothing.
        return new BaseFairClerkBehavior();
    }

    //同类型的行为先进先出地复用
    public static BaseFairClerkBehavior GetBehavior(FairClerkBehaviorType type)
    {
        List<BaseFairClerkBehavior> list;
        // The list is created even when it is empty, so a type that was only ever requested still
        // gets a pool entry.
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseFairClerkBehavior>();
            behaviorPool.Add(type, list);
        }
        if (list.Count == 0)
            return GetNewBehavior(type);
        BaseFairClerkBehavior behavior = list[0];
        list.RemoveAt(0);
        return behavior;
    }

    /// <summary>
    /// Nothing checks for duplicates; an instance recovered twice would be handed out twice, so
    /// each behaviour should be recovered once.
    /// </summary>
    public static void RecoveryBehavior(BaseFairClerkBehavior behavior)
    {
        List<BaseFairClerkBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseFairClerkBehavior>();
            behaviorPool.Add(behavior.type, list);
        }
        list.Add(behavior);
    }

    public void Update()
    {
        if (fun != null)
            fun();
    }

    public virtual void EnterBehavior(FairClerkEntity _clerkEty)
    {
        clerkEty = _clerkEty;
    }

    public virtual void ExitBehavior()
    {
        clerkEty = null;
        fun = null;
        moveCallBackFun = null;
    }

    //走到所在一侧的边上（x ±440）
    protected void MoveToBackstage(System.Action _moveCallBackFun)
    {
        // An x of exactly 0 counts as the left side and walks to -440.
        MoveToPos(clerkEty.transform.anchoredPosition.x > 0 ? 440 : -440, _moveCallBackFun);
    }

    protected void MoveToPos(float _targetX, System.Action _moveCallBackFun)
    {
        targetX = _targetX;
        oriPos = clerkEty.transform.anchoredPosition;
        // When the target equals the current x the direction is negative, so MoveFun's "<=" test
        // passes on the first frame and the clerk arrives at once.
        moveDir = _targetX > oriPos.x ? MOVE_SPEED : -MOVE_SPEED;
        moveCallBackFun = _moveCallBackFun;
        fun = MoveFun;
    }

    //到达后回调从下一帧起成为每帧的步骤
    private void MoveFun()
    {
        // oriPos keeps the y from the start of the move, and the whole vector is written back each
        // frame, so the clerk's y stays fixed during the walk.
        oriPos.x += Time.deltaTime * moveDir;
        // Overshoot is clamped to the target; for example, x 438 plus 3 units gives 441, which is
        // snapped back to 440.
        if (moveDir > 0 ? oriPos.x >= targetX : oriPos.x <= targetX)
        {
            oriPos.x = targetX;
            fun = moveCallBackFun;
            moveCallBackFun = null;
        }
        clerkEty.transform.anchoredPosition = oriPos;
    }
}
