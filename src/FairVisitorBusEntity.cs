/*
 * Holds one bus's image, data and manager link and runs its current behavior. The manager calls
 * Update every frame, which forwards to the behavior. ChangeBehavior and CleanUp swap or release
 * behaviors through the shared pool, and Recovery asks the manager to unregister and clean the
 * bus.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游客巴士实体
/// </summary>
public class FairVisitorBusEntity
{
    /// <summary>
    /// 资源单位
    /// </summary>
    private TruckImageUI assets;
    /// <summary>
    /// 游客巴士数据
    /// </summary>
    public FairVisitorBusEntityData data;
    /// <summary>
    /// 游客管理类
    /// </summary>
    public FairVisitorMgr mgr;
    /// <summary>
    /// 当前行为
    /// </summary>
    private BaseFairVisitorBusBehavior currBehavior;
    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed = 200;
    /// <summary>
    /// 行为函数
    /// </summary>
    private System.Action behaviorFun;

    public FairVisitorBusEntity(FairVisitorBusEntityData _data, FairVisitorMgr _mgr)
    {
        this.data = _data;
        this.mgr = _mgr;
        assets = TruckImageUI.GetNewEntity();
        assets.SetAssets("bus");
    }

    /// <summary>
    /// 改变游客行为
    /// </summary>
    public void ChangeBehavior(FairVisitorBusBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Asking for the current type does nothing; otherwise the old behavior is exited
            // before pooling, so it keeps no entity reference.
            if (currBehavior.type == type) return;
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseFairVisitorBusBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public void Update()
    {
        if (currBehavior != null) currBehavior.Update();
    }

    /// <summary>
    /// 销毁单位
    /// </summary>
    public void Recovery()
    {
        mgr.RecoveryBus(this);
    }

    /// <summary>
    /// 设置场景图父物体
    /// </summary>
    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        assets.transfrom.localScale = Vector3.one;
    }

    /// <summary>
    /// 获取当前transform
    /// </summary>
    public RectTransform transform
    {
        get
        {
            // Behaviors move the bus by writing this RectTransform's anchoredPosition, and
            // MoveToPos reads the public moveSpeed.
            return assets.transfrom;
        }
    }

    public void CleanUp()
    {
        assets.CleanUp();
        if (currBehavior != null)
        {
            // Exiting a bus behavior that has not yet arrived also removes its time listener and
            // countdown tip.
            currBehavior.ExitBehavior();
            BaseFairVisitorBusBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        data.CleanUp(); data = null;
        mgr = null;
    }
}
