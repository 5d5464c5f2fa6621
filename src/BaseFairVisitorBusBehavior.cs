/*
 * Runs a bus's per-frame logic as swappable behavior objects kept in a static pool per behavior
 * type. GetBehavior hands out a pooled or new instance. The owning entity then calls
 * EnterBehavior, calls Update each frame to invoke whatever step the delegate fun holds, and
 * finally calls ExitBehavior before RecoveryBehavior returns the instance to its pool. Subclasses
 * chain steps by reassigning fun, and MoveToPos is one such step: it slides the bus along x and
 * hands control to a callback on arrival.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游客巴士行为基类
/// </summary>
public class BaseFairVisitorBusBehavior
{
    /// <summary>
    /// 行为缓存
    /// </summary>
    private static Dictionary<FairVisitorBusBehaviorType, List<BaseFairVisitorBusBehavior>> behaviorPool = new Dictionary<FairVisitorBusBehaviorType, List<BaseFairVisitorBusBehavior>>();
    /// <summary>
    /// 目标X
    /// </summary>
    private float targetX;
    /// <summary>
    /// 移动方向
    /// </summary>
    private float moveDir;
    /// <summary>
    /// 开始位置
    /// </summary>
    private Vector2 oriPos;
    /// <summary>
    /// 到达目标点的回调函数
    /// </summary>
    private System.Action moveCallBackFun;
    /// <summary>
    /// 行为类型
    /// </summary>
    public FairVisitorBusBehaviorType type;
    /// <summary>
    /// 绑定单位实体
    /// </summary>
    protected FairVisitorBusEntity busEty;
    /// <summary>
    /// 行为函数
    /// </summary>
    protected System.Action fun;

    public BaseFairVisitorBusBehavior()
    {

    }

    /// <summary>
    /// 获取行为
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static BaseFairVisitorBusBehavior GetNewBehavior(FairVisitorBusBehaviorType type)
    {
        // Only visitorBus maps to a subclass; any other type gets a plain base behavior whose fun
        // stays null, so its Update does nothing.
        switch (type)
        {
            case FairVisitorBusBehaviorType.visitorBus:
                return new FairVisitorBusBehavior();
        }
        return new BaseFairVisitorBusBehavior();
    }

    /// <summary>
    /// 根据游客缓存类型获取缓存中的行为
    /// </summary>
    public static BaseFairVisitorBusBehavior GetBehavior(FairVisitorBusBehaviorType type)
    {
        List<BaseFairVisitorBusBehavior> behaviorList;
        if (!behaviorPool.TryGetValue(type, out behaviorList))
        {
            behaviorList = new List<BaseFairVisitorBusBehavior>();
            behaviorPool.Add(type, behaviorList);
        }
        BaseFairVisitorBusBehavior vb;
        // Reuses the oldest idle instance, since RecoveryBehavior appends and this takes index 0;
        // only an empty list causes a new object to be made.
        if (behaviorList.Count > 0)
        {
            vb = behaviorList[0];
            behaviorList.RemoveAt(0);
        }
        else
        {
            vb = GetNewBehavior(type);
        }
        return vb;
    }

    /// <summary>
    /// 根据游客缓存类型获取缓存中的行为
    /// </summary>
    public static T GetBehavior<T>(FairVisitorBusBehaviorType type) where T : BaseFairVisitorBusBehavior
    {
        BaseFairVisitorBusBehavior behavior = GetBehavior(type);
        // Yields null rather than throwing when the pooled instance is not a T.
        return behavior as T;
    }

    /// <summary>
    /// 回收行为类
    /// </summary>
    public static void RecoveryBehavior(BaseFairVisitorBusBehavior behavior)
    {
        List<BaseFairVisitorBusBehavior> behaviorList;
        if (!behaviorPool.TryGetValue(behavior.type, out behaviorList))
        {
            behaviorList = new List<BaseFairVisitorBusBehavior>();
            behaviorPool.Add(behavior.type, behaviorList);
        }
        // Nothing checks whether the instance is already listed; the shown callers recover a
        // behavior once, right after ExitBehavior has cleared its entity and step.
        behaviorList.Add(behavior);
    }

    public virtual void Update()
    {
        // Steps hand off by reassigning fun, so a step set during this call first runs on the next
        // Update.
        if(fun != null) fun();
    }

    public virtual void EnterBehavior(FairVisitorBusEntity _busEty)
    {
        busEty = _busEty;
    }

    public virtual void ExitBehavior()
    {
        busEty = null;
        fun = null;
    }

    /// <summary>
    /// 移动到指定坐标
    /// </summary>
    protected void MoveToPos(float _targetX, System.Action _moveCallBackFun)
    {
        this.targetX = _targetX;
        // Movement starts from the current on-screen x, and moveDir is a signed speed: target 0
        // from x -550 with moveSpeed 200 gives +200.
        oriPos = busEty.transform.anchoredPosition;
        if (_targetX > oriPos.x)
        {
            moveDir = busEty.moveSpeed;
        }
        else
        {
            moveDir = -busEty.moveSpeed;
        }
        this.moveCallBackFun = _moveCallBackFun;
        fun = MoveFun;
    }

    private void MoveFun()
    {
        // On reaching or passing the target, x is clamped to it and the callback becomes the next
        // step, which runs from the next Update rather than this frame.
        oriPos.x += (Time.deltaTime * moveDir);
        if (moveDir > 0)
        {
            if (oriPos.x >= targetX)
            {
                oriPos.x = targetX;
                if (moveCallBackFun != null)
                {
                    fun = moveCallBackFun;
                }
                else
                {
                    fun = null;
                }
                moveCallBackFun = null;
            }
        }
        else
        {
            if (oriPos.x <= targetX)
            {
                oriPos.x = targetX;
                if (moveCallBackFun != null)
                {
                    fun = moveCallBackFun;
                }
                else
                {
                    fun = null;
                }
                moveCallBackFun = null;
            }
        }
        busEty.transform.anchoredPosition = oriPos;
    }

    public void RefreshMoveSpeed()
    {
        // Keeps the current direction and takes the entity's new speed; before any move moveDir is
        // 0, which falls into the negative branch.
        if (moveDir > 0)
        {
            moveDir = busEty.moveSpeed;
        }
        else
        {
            moveDir = -busEty.moveSpeed;
        }
    }
}
