/*
 * Represents one fair visitor: its image with an attached, hidden talk bubble, its data, its store
 * and layer position, and its current behavior. The manager calls Update each frame, which
 * forwards to the behavior drawn from the pool. Behaviors read storeIndex, layerIndex and
 * moveSpeed, and call ChangeBehavior, ChangeLayer and Recovery to switch steps, change layers and
 * be removed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游客实体
/// </summary>
public class FairVisitorEntity
{
    /// <summary>
    /// 游客管理类
    /// </summary>
    public FairVisitorMgr mgr;
    /// <summary>
    /// 标签资源
    /// </summary>
    public VisitorImageUI assets;
    /// <summary>
    /// 剧情标签UI
    /// </summary>
    private TalkUI talkUI;
    /// <summary>
    /// 游客数据
    /// </summary>
    public FairVisitorEntityData data;
    /// <summary>
    /// 台词时间
    /// </summary>
    private float talkTime;
    /// <summary>
    /// 当前行为
    /// </summary>
    private BaseFairVisitorBehavior currBehavior;
    /// <summary>
    /// 商店层级ID
    /// </summary>
    public int storeIndex;
    /// <summary>
    /// 所在层级 背景（0）架子(1)客户(2)
    /// </summary>
    public int layerIndex;
    /// <summary>
    /// 行为函数
    /// </summary>
    private System.Action behaviorFun;
    /// <summary>
    /// 移动速度
    /// </summary>
    private float _moveSpeed = 200;

    public FairVisitorEntity(FairVisitorEntityData _data, FairVisitorMgr _mgr)
    {
        this.data = _data;
        this.mgr = _mgr;
        VisitorVO vVo = data.vVO;
        assets = VisitorImageUI.GetNewEntity();
        assets.SetImage(vVo.icon);
        talkUI = TalkUI.GetNewEntity();
        // As a child of the visitor image, the talk bubble follows the visitor, sitting 50 left of
        // it and 130 above.
        talkUI.SetParent(assets.transfrom);
        talkUI.transfrom.localScale = Vector3.one;
        talkUI.transfrom.anchoredPosition = new Vector2(-50f, 130f);
        talkUI.HideUI();
    }

    /// <summary>
    /// 改变游客行为
    /// </summary>
    public void ChangeBehavior(FairVisitorBehaviorType type)
    {
        if (currBehavior != null)
        {
            // The same type is ignored; the old behavior is exited before pooling, and the new one
            // is entered only after currBehavior points to it.
            if (currBehavior.type == type) return;
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseFairVisitorBehavior.GetBehavior(type);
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
        mgr.RecoveryVisitor(this);
    }

    /// <summary>
    /// 设置角色反向
    /// </summary>
    /// <param name="boo"></param>
    public void SetFlipX(bool boo)
    {
        Vector3 scale = assets.img_icon.transform.localScale;
        if (boo)
        {
            // Only the sign of x changes, so the size is kept: 0.5 becomes -0.5 when flipped and
            // returns to 0.5 when not.
            scale.x = -Mathf.Abs(scale.x);
        }
        else
        {
            scale.x = Mathf.Abs(scale.x);
        }
        assets.img_icon.transform.localScale = scale;
    }

    public void ChangeLayer(int _storeIndex, int _layerIndex)
    {
        // The manager reparents the visitor and updates storeIndex and layerIndex.
        mgr.SetVisitorLayer(this, _storeIndex, _layerIndex);
    }

    /// <summary>
    /// 设置场景图父物体
    /// </summary>
    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        // Every reparent resets the scale to 0.8.
        assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    /// <summary>
    /// 获取当前transform
    /// </summary>
    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    /// <summary>
    /// 获取当前移动速度
    /// </summary>
    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
        }
    }

    public void CleanUp()
    {
        talkUI.CleanUp();
        talkUI = null;
        assets.CleanUp();
        assets = null;

        // The images are cleaned before the behavior is exited and pooled, and the data is
        // released last.
        if (currBehavior != null)
        {
            currBehavior.ExitBehavior();
            BaseFairVisitorBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }
        data.CleanUp(); data = null;
        mgr = null;
    }
}
