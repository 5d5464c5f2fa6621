/*
 * Puts one clerk's card on screen and moves it between the layers of its store's lane. ChangeLayer
 * reparents the card into the lane's shelf, counter or front layer and mirrors its x by store
 * parity. ChangeBehavior swaps the clerk's pooled behaviour object, and Update drives that object
 * each frame. The entity keeps its FairStoreEntity so behaviours can reach the store's dispatcher
 * and the shared UI positions. CleanUp returns the behaviour to the pool and also unsubscribes the
 * store's dispatcher from fair events.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One clerk at the fair: the clerk's look, where it stands (store lane and layer: 0 the shelves, 1
/// the counter, 2 the front) and the current pooled behaviour.
/// </summary>
public class FairClerkEntity
{
    public ClerkData data;
    public FairStoreEntity storeEty;
    public int storeIndex;
    public int layerIndex;
    private RectTransform assets;
    private BaseFairClerkBehavior currBehavior;

    public FairClerkEntity(ClerkData _data, FairStoreEntity _storeEty)
    {
        data = _data;
        storeEty = _storeEty;
        // The prefab is instantiated with no parent, and it stays that way until ChangeLayer gives
        // it one.
        assets = Object.Instantiate(Resources.Load<GameObject>("UI/StoreClerkEntity")).transform as RectTransform;
        assets.GetComponentByChild<Image>("img_body").sprite = Resources.Load<Sprite>("Image/Clerk/" + data.bodyAssets);
        assets.GetComponentByChild<Text>("txt_name").text = data.name;
        assets.Find("img_box").gameObject.SetActive(false);
    }

    public RectTransform transform
    {
        get { return assets; }
    }

    //同类型的行为不重新进入
    public void ChangeBehavior(FairClerkBehaviorType type)
    {
        if (currBehavior != null)
        {
            // For the same type the running behaviour is kept, so asking for wait while already
            // waiting does not restart it.
            if (currBehavior.type == type)
                return;
            currBehavior.ExitBehavior();
            BaseFairClerkBehavior.RecoveryBehavior(currBehavior);
        }
        currBehavior = BaseFairClerkBehavior.GetBehavior(type);
        currBehavior.EnterBehavior(this);
    }

    //单数店在右占道：货架层从左边进，柜台层和门前从右边进，双数店相反
    public void ChangeLayer(int _storeIndex, int _layerIndex)
    {
        FairStoreLaneUI lane = BaseSingle<FairManager>.GetInstance().GetFairStoreData(_storeIndex).assets;
        // Store 1 gets side 1, so its shelf x is -440 and its counter or front x is 440; store 2
        // gets the opposite values.
        int side = _storeIndex % 2 == 1 ? 1 : -1;
        if (_layerIndex == 0)
        {
            assets.SetParent(lane.visitorShelflayer, false);
            assets.anchoredPosition = new Vector2(-440 * side, storeEty.mgr.storeUI.visitorShelfPosYDic[_storeIndex]);
        }
        else
        {
            assets.SetParent(_layerIndex == 1 ? lane.counterlayer : lane.visitorFrontlayer, false);
            assets.anchoredPosition = new Vector2(440 * side, 0);
        }
        storeIndex = _storeIndex;
        layerIndex = _layerIndex;
    }

    public void Update()
    {
        if (currBehavior != null)
            currBehavior.Update();
    }

    //闭展：结束当前行为，店里不再派活
    public void CleanUp()
    {
        // Assumes a behaviour is set, which InitFairData ensures by entering wait right after it
        // creates the clerk.
        currBehavior.ExitBehavior();
        BaseFairClerkBehavior.RecoveryBehavior(currBehavior);
        currBehavior = null;
        storeEty.executeMgr.CleanUp();
    }
}
