/*
 * Spawns and tracks store visitors on the StorefrontUI layers. Each Update first turns every entry
 * of MyStoreManager.readyVisitorList into a StoreVisitorEntity, then runs updateFun. updateFun is
 * a multicast delegate that holds every live visitor's Update and, after a
 * RESET_PAYMENT_VISITOR_POS event, a one-time move of the visitors waiting to pay. StartStore and
 * StopStore add and remove that event listener, and CloseStore empties updateFun.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreVisitorMgr
{
    private List<StoreVisitorEntity> visitorList;

    /// <summary>
    /// Y positions for layers 0 to 5 come from GameConst; the street layer 6 uses its own fixed
    /// value.
    /// </summary>
    private Dictionary<int, float> visitorStorePosYDic;

    //商店UI层级
    public StorefrontUI storeUI;

    private System.Action updateFun;

    public StoreVisitorMgr(StorefrontUI _storeUI)
    {
        storeUI = _storeUI;

        visitorStorePosYDic = new Dictionary<int, float>();
        visitorStorePosYDic[0] = GameConst.STORE_LAYER_POS_Y[0];
        visitorStorePosYDic[1] = GameConst.STORE_LAYER_POS_Y[1];
        visitorStorePosYDic[2] = GameConst.STORE_LAYER_POS_Y[2];
        visitorStorePosYDic[3] = GameConst.STORE_LAYER_POS_Y[3];
        visitorStorePosYDic[4] = GameConst.STORE_LAYER_POS_Y[4];
        visitorStorePosYDic[5] = GameConst.STORE_LAYER_POS_Y[5];

        visitorList = new List<StoreVisitorEntity>();
    }

    //初始化商店数据
    public void InitStoreData()
    {

    }
    //清除商店数据
    public void CleanStoreData()
    {

    }
    //开始商店（游戏时开始）
    public void StartStore()
    {
        BaseSingle<EventManager>.GetInstance().AddListener("RESET_PAYMENT_VISITOR_POS", OnResetPaymentVisitorPosHandle);
    }
    //停止商店（回到主界面时暂停商店流程）
    public void StopStore()
    {
        BaseSingle<EventManager>.GetInstance().RemoveListener("RESET_PAYMENT_VISITOR_POS", OnResetPaymentVisitorPosHandle);
    }
    //开启商店（开始营业一天）
    public void OpenStore()
    {
    }
    //关闭商店（下班晚上）
    public void CloseStore()
    {
        // All visitor updates stop, but the entities stay in visitorList.
        updateFun = null;
    }

    public void Update()
    {
        //向storeUI上生成用户
        CreateNewVisitor();

        if(updateFun != null)
        {
            // The invocation list is fixed when the call starts, so Updates added or removed
            // during it take effect next frame.
            System.Action fun = updateFun;
            fun();
        }
    }

    public void CleanStoreVisitor()
    {
        foreach(StoreVisitorEntity etyVis in visitorList)
        {
            // Emptying these leaves visitors nothing more to buy or visit; the entities stay.
            etyVis.data.targetDic.Clear();
            etyVis.data.visitCaseDic.Clear();
        }
    }

    private void OnResetPaymentVisitorPosHandle(EventData e)
    {
        updateFun -= ResetWaitPaymentVisitorPos;
        // Removing before adding means several events in one frame schedule a single reset.
        updateFun += ResetWaitPaymentVisitorPos;
    }

    private void ResetWaitPaymentVisitorPos()
    {
        // The handler unsubscribes itself, so it runs once per event.
        updateFun -= ResetWaitPaymentVisitorPos;
        MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        // A copy is looped over, so changes to waitToPaymentVisitorList made during ResetWaitPos
        // don't break the loop.
        List<SVPaymentBehavior> list = new List<SVPaymentBehavior>(storeMgr.waitToPaymentVisitorList);
        foreach(SVPaymentBehavior b in list)
        {
            b.ResetWaitPos();
        }
    }

    private void CreateNewVisitor()
    {
        MyStoreManager storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        List<StoreVisitorEntityData> readyList = storeMgr.readyVisitorList;
        // Every ready visitor is spawned in the same frame, oldest first.
        while(readyList.Count > 0)
        {
            StoreVisitorEntityData etyVisDA = readyList[0];
            readyList.RemoveAt(0);

            etyVisDA.targetDic = storeMgr.CheckStoreCrowdBuyProps(etyVisDA);

            etyVisDA.shoppingDic = new Dictionary<int, int>();

            etyVisDA.visitCaseDic = storeMgr.CheckStoreCrowdVisitCase(etyVisDA);

            StoreVisitorEntity e = new StoreVisitorEntity(etyVisDA, this);
            visitorList.Add(e);
            //设置出生点
            e.transform.anchoredPosition = new Vector2(-440 - Random.Range(100f, 150f), 0f);
            //设置速度
            e.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();

            // New visitors start on floor 0, street layer 6.
            SetVisitorLayer(e, 0, 6);

            storeMgr.existenceVisitor.Add(etyVisDA);
            updateFun += e.Update;

            // A visitor with an open task takes the quest step instead of shopping; it comes after
            // the visitor is listed, since a quest with nothing on the shelves recycles it at once.
            e.ChangeBehavior(etyVisDA.sviDA.HasTask() ? StoreVisitorBehaviorType.quest : StoreVisitorBehaviorType.passStore);
        }
    }

    public void RecoveryVisitor(StoreVisitorEntity visitorEty)
    {
        if(visitorEty.data.feedback > 0)
        {
            // Any positive feedback adds exactly 1: feedback 5 adds 1, and 0 or less adds nothing.
            visitorEty.data.sviDA.AddFeedback(1);
        }

        BaseSingle<MyStoreManager>.GetInstance().existenceVisitor.Remove(visitorEty.data);
        visitorList.Remove(visitorEty);
        visitorEty.CleanUp();
        // Its Update is taken out of updateFun so the cleaned entity isn't ticked from the next
        // frame on.
        updateFun -= visitorEty.Update;
    }

    public void CleanUp()
    {
        visitorStorePosYDic.Clear();
        visitorStorePosYDic = null;

        storeUI = null;

        updateFun = null;
    }

    //设置用户层级
    public void SetVisitorLayer(StoreVisitorEntity visitorEty, int floor, int layer)
    {
        // The x is kept and only y is replaced to fit the new layer.
        Vector2 pos = visitorEty.transform.anchoredPosition;
        pos.y = 0;

        switch(layer)
        {
            case 0:
                visitorEty.SetParent(storeUI.storeLayer);
                pos.y = visitorStorePosYDic[layer];
                break;
            case 6:
                visitorEty.SetParent(storeUI.streetLayer);
                pos.y = -32;
                break;
            // Other layers need a key in visitorStorePosYDic, 1 to 5 here, and floor must be a key
            // of floorDic.
            default:
                visitorEty.SetParent(storeUI.floorDic[floor]);
                pos.y = visitorStorePosYDic[layer];
                break;
        }

        visitorEty.transform.anchoredPosition = pos;
        // The indices are recorded after reparenting; IsShowLayer and the behaviors' layer checks
        // read them.
        visitorEty.layerIndex = layer;
        visitorEty.floorIndex = floor;
    }
}
