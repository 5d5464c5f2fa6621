/*
 * Each frame StoreClerkMgr calls Update, which invokes behaviorFun. behaviorFun is a multicast
 * delegate holding the current behaviour's Update and, while a bubble shows, WaitTalkOver.
 * ChangeBehavior swaps behaviours that are taken from and returned to the BaseStoreClerkBehavior
 * pool, so an instance belongs to this clerk only between EnterBehavior and ExitBehavior. Layer
 * moves go back through the manager's SetClerkLayer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hired clerk in the store: the clerk's look (with the carried box img_box), a talk bubble and
/// the current pooled behaviour.
/// </summary>
public class StoreClerkEntity
{
    public StoreClerkMgr mgr;
    public ClerkData data;
    public int layerIndex;
    public int floorIndex;
    public float moveSpeed = 150;
    public int subExp;//本次营业得到的经验

    private RectTransform assets;
    private TalkUI talkUI;
    private float talkTime;
    private BaseStoreClerkBehavior currBehavior;
    private System.Action behaviorFun;

    public StoreClerkEntity(ClerkData _data, StoreClerkMgr _mgr)
    {
        data = _data;
        mgr = _mgr;
        assets = Object.Instantiate(Resources.Load<GameObject>("UI/StoreClerkEntity")).transform as RectTransform;
        assets.GetComponentByChild<Image>("img_body").sprite = Resources.Load<Sprite>("Image/Clerk/" + data.bodyAssets);
        assets.GetComponentByChild<Text>("txt_name").text = data.name;
        assets.Find("img_box").gameObject.SetActive(false);

        talkUI = TalkUI.GetNewEntity();
        talkUI.SetParent(assets);
        talkUI.transfrom.localScale = Vector3.one;
        talkUI.transfrom.anchoredPosition = new Vector2(-50, 130);
        talkUI.HideUI();
    }

    public RectTransform transform
    {
        get { return assets; }
    }

    //同类型的行为不重新进入
    public void ChangeBehavior(StoreClerkBehaviorType type)
    {
        if (currBehavior != null)
        {
            // Asking for the type that is already running is ignored, so that behaviour is neither
            // exited nor entered again.
            if (currBehavior.type == type)
                return;
            // The old behaviour is unhooked and exited before it is recycled, so the pooled
            // instance no longer runs for this clerk.
            behaviorFun -= currBehavior.Update;
            currBehavior.ExitBehavior();
            BaseStoreClerkBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseStoreClerkBehavior.GetBehavior(type);
        behaviorFun += currBehavior.Update;
        currBehavior.EnterBehavior(this);
    }

    public void ChangeLayer(int floor, int layer)
    {
        mgr.SetClerkLayer(this, floor, layer);
    }

    //偶数号展柜在左边
    public float GetCasePosX(int caseIndex)
    {
        // caseIndex 4 gives -150 and caseIndex 3 gives 150.
        return caseIndex % 2 == 0 ? -150 : 150;
    }

    public void AddSubExp(int exp)
    {
        subExp += exp;
    }

    public void MinusHp(int hp)
    {
        // The value is clamped at 0: hp 3 minus 5 leaves 0.
        data.hp = Mathf.Max(0, data.hp - hp);
    }

    //说一秒钟的话，新的话重新计时
    public void ShowTalk(string str)
    {
        talkUI.SetTalkString(str);
        talkUI.ShowUI();
        talkTime = 1;
        // Removing before adding keeps at most one WaitTalkOver hooked, so a new line restarts the
        // single one-second countdown.
        behaviorFun -= WaitTalkOver;
        behaviorFun += WaitTalkOver;
    }

    private void WaitTalkOver()
    {
        talkTime -= Time.deltaTime;
        if (talkTime <= 0)
        {
            talkUI.HideUI();
            behaviorFun -= WaitTalkOver;
        }
    }

    public void Update()
    {
        // behaviorFun is null only before the first ChangeBehavior, and only while no talk is
        // showing.
        if (behaviorFun != null)
            behaviorFun();
    }
}
