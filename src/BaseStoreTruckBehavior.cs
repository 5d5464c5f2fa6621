/*
 * Pools truck behaviours per StoreTruckBehaviorType, handing out the oldest recovered instance of
 * a type or building a new subclass. Once entered, a behaviour runs its fun delegate each Update.
 * ExitBehavior drops the truck and the step so a recovered instance starts empty. Unlike the fair
 * bases, Update here is virtual and there are no move helpers.
 */
using System.Collections.Generic;

/// <summary>
/// Base for pooled truck behaviours, like BaseStoreClerkBehavior: fun holds the step run every
/// Update. The base itself serves wait (the truck stands still until it is unloaded).
/// </summary>
public class BaseStoreTruckBehavior
{
    public StoreTruckBehaviorType type;
    protected StoreTruckEntity truckEty;
    protected System.Action fun;

    static Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>> behaviorPool = new Dictionary<StoreTruckBehaviorType, List<BaseStoreTruckBehavior>>();

    static BaseStoreTruckBehavior GetNewBehavior(StoreTruckBehaviorType type)
    {
        switch (type)
        {
            case StoreTruckBehaviorType.come:
                return new STComeBehavior();
            case StoreTruckBehaviorType.leave:
                return new STLeaveBehavior();
            case StoreTruckBehaviorType.stocking:
                return new STStockingBehavior();
            default:
                // Every other type, wait included, gets the base class, which sets no step.
                return new BaseStoreTruckBehavior();
        }
    }

    //取同类型里最早回收的行为，没有时新建
    public static BaseStoreTruckBehavior GetBehavior(StoreTruckBehaviorType type)
    {
        List<BaseStoreTruckBehavior> list;
        // Unlike the fair pools, a lookup never creates a list, so pools only appear once a
        // behaviour of that type has been recovered.
        if (behaviorPool.TryGetValue(type, out list) && list.Count > 0)
        {
            BaseStoreTruckBehavior behavior = list[0];
            list.RemoveAt(0);
            return behavior;
        }
        return GetNewBehavior(type);
    }

    public static void RecoveryBehavior(BaseStoreTruckBehavior behavior)
    {
        List<BaseStoreTruckBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseStoreTruckBehavior>();
            behaviorPool.Add(behavior.type, list);
        }
        list.Add(behavior);
    }

    /// <summary>
    /// Subclasses may override Update to replace the fun-based step entirely.
    /// </summary>
    public virtual void Update()
    {
        if (fun != null)
            fun();
    }

    public virtual void EnterBehavior(StoreTruckEntity _truckEty)
    {
        truckEty = _truckEty;
    }

    public virtual void ExitBehavior()
    {
        truckEty = null;
        fun = null;
    }
}
