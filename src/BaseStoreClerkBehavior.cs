/*
 * Pools clerk behaviors and runs the one that is active. GetNewBehavior maps each behavior type to
 * a subclass. GetBehavior reuses a pooled instance or builds a new one, and RecoveryBehavior files
 * an instance back under its type. Update runs the single step delegate `fun` once per call.
 * Subclasses chain steps by reassigning `fun`; MoveToPos installs MoveFun, which slides the clerk
 * along x and then hands `fun` to the move callback. EnterBehavior must run before the movement
 * helpers or ClerkFree, since all of them read clerkEty.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseStoreClerkBehavior {
    public StoreClerkBehaviorType type;
    protected StoreClerkEntity clerkEty;
    /// <summary>
    /// The current per-frame step. Null means Update does nothing; a step that reassigns it takes
    /// effect on the next Update.
    /// </summary>
    protected System.Action fun;

    /// <summary>
    /// One list per behavior type. Lists are created lazily by GetBehavior or RecoveryBehavior.
    /// Instances keep their field values while pooled; ExitBehavior is what clears the shared ones.
    /// </summary>
    static Dictionary<StoreClerkBehaviorType, List<BaseStoreClerkBehavior>> behaviorPool = new Dictionary<StoreClerkBehaviorType, List<BaseStoreClerkBehavior>>();
    /// <summary>
    /// Always builds a fresh instance. Any type not listed falls back to a plain base instance,
    /// whose Update stays idle until something sets `fun`.
    /// </summary>
    public static BaseStoreClerkBehavior GetNewBehavior(StoreClerkBehaviorType type){
        switch (type) {
            case StoreClerkBehaviorType.wait:
                return new SCWaitBehavior();
            case StoreClerkBehaviorType.payment:
                return new SCPaymentBehavior();
            case StoreClerkBehaviorType.shelves:
                return new SCShelvesBehavior();
            case StoreClerkBehaviorType.dischargeCargo:
                return new SCDischargeCargoBehavior();
            case StoreClerkBehaviorType.buildingCase:
                return new SCBuildingCaseBehavior();
	        case StoreClerkBehaviorType.buildingFrontCase:
                return new SCBuildingFrontCaseBehavior();
	        case StoreClerkBehaviorType.newGay:
                return new SCNewGayBehavior();
            case StoreClerkBehaviorType.fire:
                return new SCFireBehavior();
            case StoreClerkBehaviorType.startWork:
                return new SCStartWorkBehavior();
            case StoreClerkBehaviorType.stopWork:
                return new SCStopWorkBehavior();
            case StoreClerkBehaviorType.mission:
                return new SCDoMissionBehavior();
            case StoreClerkBehaviorType.startFair:
                return new SCStartFairBehavior();
            case StoreClerkBehaviorType.stopFair:
                return new SCStopFairBehavior();
            case StoreClerkBehaviorType.tired:
                return new SCTiredBehavior();
            case StoreClerkBehaviorType.rest:
                return new SCRestBehavior();
            case StoreClerkBehaviorType.smoke:
                return new SCSmokeBehavior();

            default:
                return new BaseStoreClerkBehavior();
        }
    }

    public static BaseStoreClerkBehavior GetBehavior(StoreClerkBehaviorType type)
    {
        List<BaseStoreClerkBehavior> list;
        if (!behaviorPool.TryGetValue(type, out list))
        {
            list = new List<BaseStoreClerkBehavior>();
            behaviorPool.Add(type, list);
        }

        BaseStoreClerkBehavior behavior;
        // Takes the first entry. RecoveryBehavior appends to the end, so the oldest returned
        // instance is reused first.
        if (list.Count > 0)
        {
            behavior = list[0];
            list.RemoveAt(0);
        }
        else
        {
            behavior = GetNewBehavior(type);
        }

        return behavior;
    }

    /// <summary>
    /// The `as` cast gives null instead of throwing when the pooled instance is not a T.
    /// </summary>
    public static T GetBehavior<T>(StoreClerkBehaviorType type) where T : BaseStoreClerkBehavior
    {
        BaseStoreClerkBehavior b = GetBehavior(type);
        return b as T;
    }

    /// <summary>
    /// Keyed by the instance's own `type` field. Each subclass sets it in its constructor, so the
    /// instance lands in the list GetBehavior reads for that type.
    /// </summary>
    public static void RecoveryBehavior(BaseStoreClerkBehavior behavior) {
        List<BaseStoreClerkBehavior> list;
        if (!behaviorPool.TryGetValue(behavior.type, out list))
        {
            list = new List<BaseStoreClerkBehavior>();
            behaviorPool.Add(behavior.type, list);
        }
        list.Add(behavior);
    }

    public virtual void Update() {
        if (fun != null)
            fun();
    }


    public virtual void EnterBehavior(StoreClerkEntity _clerkEty) {
        clerkEty = _clerkEty;
    }

    /// <summary>
    /// Also drops any pending move callback, so a recycled instance cannot resume a half-finished
    /// walk.
    /// </summary>
    public virtual void ExitBehavior() {
        clerkEty = null;
        fun = null;
        moveCallBackFun = null;
    }


    /// <summary>
    /// Tiredness wins first. Otherwise a clerk whose skills contain 21 has a one-in-three chance of
    /// smoking, since Random.Range(0, 3) on ints yields 0, 1 or 2. Only the remaining path reports
    /// the clerk free to executeMgr before waiting.
    /// </summary>
    protected void ClerkFree() {
        if (clerkEty.data.IsTired) {
            clerkEty.ChangeBehavior(StoreClerkBehaviorType.tired);
        } else {
	        if (clerkEty.data.skills.Contains(21) && Random.Range(0, 3) == 0) {
                clerkEty.ChangeBehavior(StoreClerkBehaviorType.smoke);
            } else {
                clerkEty.mgr.executeMgr.ClerkFree(clerkEty);

                clerkEty.ChangeBehavior(StoreClerkBehaviorType.wait);
            }
        }
    }

    /// <summary>
    /// At layer 6 the clerk walks to x = 440. On other layers it walks to the nearer edge: x = 120
    /// goes to 440, while x = -30 or x = 0 goes to -440.
    /// </summary>
    protected void MoveToBackstage(System.Action _moveCallBackFun)
    {
        if (clerkEty.layerIndex == 6)
        {
            MoveToPos(440, _moveCallBackFun);
        }
        else
        {
            //右边
            Vector2 v = clerkEty.transform.anchoredPosition;
            if (v.x > 0 && v.x <= 440)
            {
                MoveToPos(440, _moveCallBackFun);
            }
            //左边
            else if (v.x <= 0 && v.x >= -440)
            {
                MoveToPos(-440, _moveCallBackFun);
            }
        }
    }

    /// <summary>
    /// Walk state shared by MoveToPos, MoveFun and RefreshMoveSpeed. oriPos is the running position
    /// that MoveFun advances.
    /// </summary>
    float targetX;
    float moveDir;
    Vector2 oriPos;
    System.Action moveCallBackFun;
    /// <summary>
    /// Direction comes from comparing the target with the current x. When they are equal the
    /// direction is negative, and MoveFun snaps to the target on its first frame.
    /// </summary>
    protected void MoveToPos(float _targetX, System.Action _moveCallBackFun)
    {
        targetX = _targetX;

        oriPos = clerkEty.transform.anchoredPosition;

        if (_targetX > oriPos.x)
            moveDir = clerkEty.moveSpeed;
        else
            moveDir = -clerkEty.moveSpeed;

        moveCallBackFun = _moveCallBackFun;

        fun = MoveFun;
    }
    /// <summary>
    /// Same as the other overload but with an explicit speed. A later RefreshMoveSpeed replaces
    /// that speed with clerkEty.moveSpeed.
    /// </summary>
    protected void MoveToPos(float _targetX, System.Action _moveCallBackFun , float speed)
    {
        targetX = _targetX;

        oriPos = clerkEty.transform.anchoredPosition;

        if (_targetX > oriPos.x)
            moveDir = speed;
        else
            moveDir = -speed;

        moveCallBackFun = _moveCallBackFun;

        fun = MoveFun;
    }


    /// <summary>
    /// Steps oriPos by deltaTime × moveDir and clamps any overshoot. For example, at speed 200 and
    /// a delta of 0.02 the clerk moves 4 units, so x = 438 heading to 440 lands on 442 and is
    /// clamped to 440. On arrival `fun` becomes the callback, which first runs on the next Update.
    /// </summary>
    void MoveFun()
    {
        oriPos.x += Time.deltaTime * moveDir;

        if (moveDir > 0)
        {
	        if (oriPos.x >= targetX) {
                oriPos.x = targetX;

                if (moveCallBackFun != null)
                    fun = moveCallBackFun;
                else
                    fun = null;
                moveCallBackFun = null;
            }
        }
        else
        {
	        if (oriPos.x <= targetX) {
                oriPos.x = targetX;

                if (moveCallBackFun != null)
                    fun = moveCallBackFun;
                else
                    fun = null;
                moveCallBackFun = null;
            }
        }

        // Written back every frame, including the clamped final one. The position is not re-read
        // from the transform while the walk lasts.
        clerkEty.transform.anchoredPosition = oriPos;
    }

    /// <summary>
    /// Keeps the sign of the current direction and takes the new magnitude, so a speed change
    /// applies mid-walk.
    /// </summary>
    public void RefreshMoveSpeed()
    {
        if (moveDir > 0)
        {
            moveDir = clerkEty.moveSpeed;
        }
        else
        {
            moveDir = -clerkEty.moveSpeed;
        }
    }
}
