/*
 * One visitor in the store: it holds its data, its image and talk bubble, and runs the current
 * behavior. Update calls behaviorFun, a multicast delegate that holds the current behavior's
 * Update and, while a bubble shows, WaitTalkOver. ChangeBehavior swaps behaviors through
 * BaseStoreVisitorBehavior.GetBehavior and RecoveryBehavior. Moves between layers go through the
 * manager's SetVisitorLayer, which sets layerIndex and floorIndex.
 */
using UnityEngine;

public class StoreVisitorEntity
{
    public StoreVisitorMgr mgr;

    public VisitorImageUI assets;
    private TalkUI talkUI;
    public StoreVisitorEntityData data;

    private float talkTime;

    private BaseStoreVisitorBehavior currBehavior;

    public int visitorType;

    public int layerIndex;
    public int floorIndex;

    private System.Action behaviorFun;

    private float _moveSpeed = 200f;

    public StoreVisitorEntity(StoreVisitorEntityData _data, StoreVisitorMgr _mgr)
    {
        data = _data;
        mgr = _mgr;
        
        VisitorVO vVO = data.sviDA.vVO;
        assets = VisitorImageUI.GetNewEntity();
        assets.SetImage(vVO.icon);

        // The talk bubble is a child of the image, so it moves with the visitor; it starts hidden.
        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets.transfrom);

        talkUI.transfrom.localScale = Vector3.one;
        talkUI.transfrom.anchoredPosition = new Vector2(-50, 130);
        talkUI.HideUI();

        visitorType = vVO.type;
    }

    public void ChangeBehavior(StoreVisitorBehaviorType type)
    {
        if(currBehavior != null)
        {
            // Asking for the type already running does nothing, so the behavior isn't restarted.
            if (currBehavior.type == type) return;

            // The old Update is unsubscribed before it exits and is recycled, so a pooled behavior
            // is no longer ticked.
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);
        }

        currBehavior = BaseStoreVisitorBehavior.GetBehavior(type);
        // The new Update is subscribed before EnterBehavior runs.
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public void ChangeLayer(int _floor, int _layer)
    {
        mgr.SetVisitorLayer(this, _floor, _layer);
    }

    //获取当前行为
    public BaseStoreVisitorBehavior GetBehavior()
    {
        return currBehavior;
    }

    public float GetPropsPosX(StoreCaseBoxEntityData boxEtyDA)
    {
        // The box's UI x is used; boxes with an even caseIndex are shifted 330 left, so x 500 at
        // index 2 gives 170.
        float x = boxEtyDA.itemUI.transfrom.anchoredPosition.x;
        //如果是左边箱子
        if(boxEtyDA.caseIndex % 2 == 0)
        {
            x -= 330;
        }
        return x;
    }

    public float GetCasePosX(int caseIndex)
    {
        //如果是左边箱子
        int oushu = caseIndex % 2;
        if (oushu == 0)
        {
            return -150;
        } else
        {
            return 150;
        }
    }

    public void SetFlipX(bool boo)
    {
        Vector3 scale = assets.img_icon.transform.localScale;
        if(boo)
        {
            // Only the sign of x changes, so the image keeps its size when flipped.
            scale.x = -Mathf.Abs(scale.x);
        } else
        {
            scale.x = Mathf.Abs(scale.x);
        }

        assets.img_icon.transform.localScale = scale;
    }

    public void Recovery()
    {
        mgr.RecoveryVisitor(this);
    }

    public void Update()
    {
        if(behaviorFun != null)
        {
            behaviorFun();
        }
    }

    public void ShowTalk(string str)
    {
        // Talk is shown only on the street (layer 6), the store layer (0), or the floor now on
        // screen; otherwise it is dropped.
        if (!IsShowLayer) return;

        talkUI.SetTalkString(str);
        talkUI.ShowUI();
        // Each talk lasts one second; a new talk restarts the timer.
        talkTime = 1f;
        behaviorFun -= WaitTalkOver;
        // Removing before adding keeps at most one WaitTalkOver in the delegate.
        behaviorFun += WaitTalkOver;
    }
    private void WaitTalkOver()
    {
        talkTime -= Time.deltaTime;
        if(talkTime <= 0f)
        {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }

    public void SetParent(RectTransform parent)
    {
        assets.SetParent(parent);
        // The scale is set again after reparenting to 0.8 on every layer.
        assets.transfrom.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public bool IsShowLayer
    {
        get
        {
            return layerIndex == 0 || layerIndex == 6 || floorIndex == BaseSingle<MyStoreManager>.GetInstance().CurrFloorIndex;
        }
    }

    public RectTransform transform
    {
        get
        {
            return assets.transfrom;
        }
    }

    public float moveSpeed
    {
        get
        {
            return _moveSpeed;
        }
        set
        {
            _moveSpeed = value;
            // The current behavior is told so that a move in progress can use the new speed.
            if(currBehavior != null)
            {
                currBehavior.RefreshMoveSpeed();
            }
        }
    }

    public void CleanUp()
    {
        talkUI.CleanUp();
        talkUI = null;

        assets.CleanUp();
        assets = null;

        if (currBehavior != null)
        {
            // The behavior exits and goes back to the pool before the data it may use is cleaned.
            currBehavior.ExitBehavior();
            BaseStoreVisitorBehavior.RecoveryBehavior(currBehavior);
            currBehavior = null;
        }

        mgr = null;

        data.CleanUp();
        data = null;

        behaviorFun = null;
    }
}
