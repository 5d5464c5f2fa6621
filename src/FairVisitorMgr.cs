/*
 * Owns every fair visitor and bus and runs them through one multicast updateFun, which Update
 * invokes. InitFairData loads the hourly bus schedule. StartFair hooks game time changes, the
 * counter event and per-frame visitor creation, and StopFair unhooks all three and drops
 * updateFun. Visitors come from each store's ready list or from a bus. Every new entity is added
 * to its list and to updateFun, and RecoveryVisitor or RecoveryBus undoes both and cleans it up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 展会游客管理类
/// </summary>
public class FairVisitorMgr
{
    /// <summary>
    /// 游客实体列表
    /// </summary>
    public List<FairVisitorEntity> visitorList;
    /// <summary>
    /// 游客巴士列表
    /// </summary>
    public List<FairVisitorBusEntity> busList;
    /// <summary>
    /// 游戏管理类
    /// </summary>
    private FairManager fairMgr;
    private GameManager gameMgr;
    //游客巴士出现时间段
    private List<int> busSchedule;
    private int visitorWaveTime;
    public FairStoreUI storeUI;
    // 更新行为
    private System.Action updateFun;

    public FairVisitorMgr(FairStoreUI _storeUI)
    {
        storeUI = _storeUI;
        busList = new List<FairVisitorBusEntity>();
        visitorList = new List<FairVisitorEntity>();
        fairMgr = BaseSingle<FairManager>.GetInstance();
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// 初始化展会数据类
    /// </summary>
    public void InitFairData()
    {
        busSchedule = FairFormulaUtility.GetVisitorBusInterval();
        // The first hour becomes the next bus time and leaves the list. An empty schedule would
        // throw here, and this must run before time changes reach OnGameTimeChangeHandle.
        visitorWaveTime = busSchedule[0];
        busSchedule.RemoveAt(0);
    }

    /// <summary>
    /// 清理展会数据
    /// </summary>
    public void CleanFairData()
    {
        CleanVisitor();
        CleanVisitorBus();
    }

    /// <summary>
    /// 开始展会
    /// </summary>
    public void StartFair()
    {
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        BaseSingle<EventManager>.GetInstance().AddListener("HAS_WORK_COUNTER", OnHasWorkCounterHandle);
        updateFun += CreateNewVisitor;
    }

    /// <summary>
    /// 停止展会
    /// </summary>
    public void StopFair()
    {
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        BaseSingle<EventManager>.GetInstance().RemoveListener("HAS_WORK_COUNTER", OnHasWorkCounterHandle);
        // Nulling updateFun also stops all entity updates, though the entities stay in their lists
        // until CleanFairData.
        updateFun = null;
    }

    private void OnHasWorkCounterHandle(EventData e)
    {
        FairStoreEntityData fsDA = e.GetParameter<FairStoreEntityData>("fsDA");
        if (fsDA.waitToPaymentVisitorList.Count > 0)
        {
            // Loops over a copy so FineWorkCounter can change the store's waiting list without
            // breaking the foreach.
            List<FVPaymentBehavior> visitorList = new List<FVPaymentBehavior>(fsDA.waitToPaymentVisitorList);
            foreach (FVPaymentBehavior visitor in visitorList)
            {
                visitor.FineWorkCounter();
            }
        }
        else
        {
            BaseSingle<EventManager>.GetInstance().Send("NO_VISITOR_PAYMENT");
        }
    }

    public void Update()
    {
        if (updateFun != null) updateFun();
    }

    /// <summary>
    /// 产生新访客
    /// </summary>
    private void CreateNewVisitor()
    {
        List<FairStoreEntityData> storeList = fairMgr.storeList;
        foreach (FairStoreEntityData item in storeList)
        {
            List<int> vList = item.readyVisitorList;
            // Each call drains every store's ready list. Entries are visitor types, and each
            // becomes a visitor with a random id of that type, starting at street x -440 in
            // getDown. Handlers added to updateFun during this call first run on the next Update,
            // because the delegate being invoked is not changed.
            while (vList.Count > 0)
            {
                FairVisitorEntityData vDA = new FairVisitorEntityData();
                vDA.id = BaseSingle<VisitorManager>.GetInstance().GetRandomVisitorIdWithType(vList[0]);
                vList.RemoveAt(0);
                vDA.storeIndex = item.storeIndex;
                vDA.targetDic = fairMgr.CheckFairCrowdBuyProps(vDA.vVO.type, item);
                vDA.shoppingDic = new Dictionary<int, int>();
                FairVisitorEntity visitor = new FairVisitorEntity(vDA, this);
                visitor.SetParent(storeUI.streetLayer);
                visitor.transform.anchoredPosition = new Vector2(-440f, -25f);
                visitor.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
                visitor.ChangeBehavior(FairVisitorBehaviorType.getDown);
                visitorList.Add(visitor); updateFun += visitor.Update;
            }
        }
    }

    /// <summary>
    /// 产生游客巴士
    /// </summary>
    private void CreateVisitorBus()
    {
        FairVisitorBusEntityData bDA = new FairVisitorBusEntityData();
        FairVisitorBusEntity busEty = new FairVisitorBusEntity(bDA, this);
        busEty.SetParent(storeUI.streetLayer);
        // First sibling draws behind the rest of the street layer; the bus starts at x -550, left
        // of its stop at 0.
        busEty.transform.SetAsFirstSibling();
        busEty.transform.anchoredPosition = new Vector2(-550f, -25f);
        busEty.ChangeBehavior(FairVisitorBusBehaviorType.visitorBus);
        busList.Add(busEty); updateFun += busEty.Update;
    }

    /// <summary>
    /// 公交车产生游客
    /// </summary>
    public void CreateBusVisitor(int storeIndex, int type)
    {
        FairStoreEntityData item = fairMgr.GetFairStoreData(storeIndex);
        FairVisitorEntityData vDA = new FairVisitorEntityData();
        vDA.id = BaseSingle<VisitorManager>.GetInstance().GetRandomVisitorIdWithType(type);
        vDA.storeIndex = storeIndex;
        vDA.targetDic = fairMgr.CheckFairCrowdBuyProps(vDA.vVO.type, item);
        vDA.shoppingDic = new Dictionary<int, int>();
        FairVisitorEntity visitor = new FairVisitorEntity(vDA, this);
        visitor.SetParent(storeUI.streetLayer);
        // x 0 matches the stop position the bus moves to before unloading.
        visitor.transform.anchoredPosition = new Vector2(0f, -25f);
        visitor.moveSpeed = GameFormulaUtility.StoreVisitorMoveSpeed();
        visitor.ChangeBehavior(FairVisitorBehaviorType.getDown);
        visitorList.Add(visitor); updateFun += visitor.Update;
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        // A bus spawns when the current hour equals the wave time, which then advances. A schedule
        // of [9, 10, 14] leaves wave 9 and [10, 14] after InitFairData. Hour 9 spawns and moves to
        // 10, and hour 14's spawn leaves -1, meaning no more buses.
        if (visitorWaveTime != -1 && gameMgr.GetCurrHour() == visitorWaveTime)
        {
            CreateVisitorBus();
            if (busSchedule.Count > 0)
            {
                visitorWaveTime = busSchedule[0];
                busSchedule.RemoveAt(0);
            }
            else
            {
                visitorWaveTime = -1;
            }
        }
    }

    /// <summary>
    /// 设置游客所在层级
    /// </summary>
    public void SetVisitorLayer(FairVisitorEntity visitorEty, int storeIndex, int layerIndex)
    {
        FairStoreEntityData fStoreDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(storeIndex);
        FairStoreLaneUI fStoreAS = fStoreDA.assets;
        Vector2 pos = visitorEty.transform.anchoredPosition;
        pos.y = 0;
        int side = -1;
        // Odd stores lie on the right, so x positions are mirrored by side.
        if (storeIndex % 2 == 1)//单数在右占道
        {
            side = 1;
        }
        if (layerIndex == 0)
        {
            visitorEty.SetParent(fStoreAS.visitorShelflayer);
            pos.y = storeUI.visitorShelfPosYDic[storeIndex];
            pos.x = -440 * side;
        }
        else if (layerIndex == 1)
        {
            visitorEty.SetParent(fStoreAS.counterlayer);
            pos.x = 440 * side;
        }
        else
        {
            visitorEty.SetParent(fStoreAS.visitorFrontlayer);
        }
        visitorEty.transform.anchoredPosition = pos;
        // FVShoppingBehavior reads these to decide whether a backstage detour is needed.
        visitorEty.storeIndex = storeIndex; visitorEty.layerIndex = layerIndex;
    }

    /// <summary>
    /// 回收巴士单位
    /// </summary>
    public void RecoveryBus(FairVisitorBusEntity busEty)
    {
        busList.Remove(busEty);
        // Removing the handler takes effect for later updateFun calls.
        updateFun -= busEty.Update;
        busEty.CleanUp(); busEty = null;
    }

    /// <summary>
    /// 回收访客单位
    /// </summary>
    public void RecoveryVisitor(FairVisitorEntity visitorEty)
    {
        visitorList.Remove(visitorEty);
        updateFun -= visitorEty.Update;
        visitorEty.CleanUp(); visitorEty = null;
    }

    private void CleanVisitor()
    {
        foreach (var item in visitorList)
        {
            item.CleanUp();
        }
        visitorList.Clear();
    }

    private void CleanVisitorBus()
    {
        foreach (var item in busList)
        {
            item.CleanUp();
        }
        busList.Clear();
    }

    /// <summary>
    /// 根据商店和箱子序号获取箱子的地面坐标点
    /// </summary>
    public float GetStoreBoxPos(int _storeIndex, int _boxIndex)
    {
        if (_storeIndex % 2 == 1)
        {
            // Odd stores use keys shifted by 3: store 1 box 0 reads key 3, and store 2 box 0 reads
            // key 0.
            _boxIndex += 3;
        }
        return storeUI.casePropsPosXDic[_boxIndex];
    }
}
