/*
 * Builds and holds the store layout and the shared work queues. GameManager.NewGame calls NewGame
 * with its config row once the props entries exist. NewGame loads floors, inside cases, boxes,
 * front cases, visitor kinds and one free counter, in that order, because each step looks up what
 * the step before made. The public lists are queues that other code fills and drains: clerk
 * behaviors take from emptyCaseBoxList and freeCounterList, and visitors wait in
 * waitToPaymentVisitorList. The constructor subscribes to GameManager's clock, so that during open
 * hours a visitor joins readyVisitorList in each new time slot.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The store: its floors with their inside cases and boxes, the front cases with the counter, and
/// the work lists the clerks and the truck share.
/// </summary>
public class MyStoreManager
{
    public List<StoreFloorEntityData> floorList = new List<StoreFloorEntityData>();
    public List<StoreFrontCaseEntityData> frontCaseList = new List<StoreFrontCaseEntityData>();
    /// <summary>
    /// Keyed by the "floor,case,box" text that is also stored in each props entry's caseBoxPos,
    /// which links a props back to its box.
    /// </summary>
    private Dictionary<string, StoreCaseBoxEntityData> caseBoxDic = new Dictionary<string, StoreCaseBoxEntityData>();

    public List<StoreCaseItemUI> buildingCaseList = new List<StoreCaseItemUI>();//等待布置的展柜
    public List<StoreFrontCaseItemUI> buildingFrontCaseList = new List<StoreFrontCaseItemUI>();//等待布置的门前柜
    public List<StoreTruckEntityData> arriveTruckList = new List<StoreTruckEntityData>();//到店等待卸货的卡车
    public List<StoreTruckEntityData> existenceTruckList = new List<StoreTruckEntityData>();
    public List<StorePropsInfoData> needPlaceAnOrderProps = new List<StorePropsInfoData>();//需要进货的道具
    public List<SVPaymentBehavior> waitToPaymentVisitorList = new List<SVPaymentBehavior>();//排队等待结账的客人
    public List<SCBaseCounterFunctionData> freeCounterList = new List<SCBaseCounterFunctionData>();//没有店员的结帐台
    public List<StoreCaseBoxItemUI> emptyCaseBoxList = new List<StoreCaseBoxItemUI>();//等待店员补货的道具箱
    public List<StoreVisitorEntityData> readyVisitorList = new List<StoreVisitorEntityData>();//等待进场的顾客
    public List<StoreVisitorEntityData> existenceVisitor = new List<StoreVisitorEntityData>();//场上的顾客
    public int CurrFloorIndex { get; private set; }//正在看的楼层
    private List<StoreVisitorInfoData> openVisitorList = new List<StoreVisitorInfoData>();//已开启的顾客群体
    /// <summary>
    /// Starts at 0, so the first clock tick whose slot differs can bring a visitor straight away.
    /// </summary>
    private int visitorTimeSlot;//上一位顾客来的时段

    public MyStoreManager()
    {
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
    }

    //排队多久后顾客不满
    public float PaymentFeedbackTime
    {
        get { return GameConst.PAYMENT_FEEDBACK_TIME; }
    }

    /// <summary>
    /// Reads the store's cells of the new game row: floors "1,2"; insideCases
    /// "floor_case_caseId_shelfType" (caseId 0 an empty slot, shelfType 1 auto-shelf, 2 a visit
    /// case); boxes "floor_case_box_propsId_caseCount"; frontCases "index_caseId"; counter: the
    /// front index; visitors: the ids of the opened visitor kinds.
    /// </summary>
    public void NewGame(JsonData row)
    {
        // Floors must load first: the case and box loops find their floor with GetFloor, which
        // returns null for an unlisted floor index, and the code then throws.
        foreach (string item in row["floors"].ToString().Split(','))
        {
            StoreFloorEntityData fDA = new StoreFloorEntityData();
            fDA.floorIndex = int.Parse(item);
            floorList.Add(fDA);
        }

        foreach (string item in row["insideCases"].ToString().Split(','))
        {
            string[] temp = item.Split('_');
            StoreInsideCaseEntityData cDA = new StoreInsideCaseEntityData();
            cDA.floorIndex = int.Parse(temp[0]);
            cDA.caseIndex = int.Parse(temp[1]);
            cDA.caseID = int.Parse(temp[2]);
            cDA.cVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(cDA.caseID);
            SCBaseShelfFunctionData shelfFDA = new SCBaseShelfFunctionData();
            // The number is cast to the enum without a check.
            shelfFDA.SCType = (StoreCaseFunctionType)int.Parse(temp[3]);
            cDA.function = shelfFDA;
            // A visit case swaps in the visit function, so its function is no longer an
            // SCBaseShelfFunctionData.
            if (shelfFDA.SCType == StoreCaseFunctionType.visitCase)
            {
                SCFunction.SCBaseVisitCaseFunctionData visitFDA = new SCFunction.SCBaseVisitCaseFunctionData();
                visitFDA.caseEtyDA = cDA;
                cDA.function = visitFDA;
            }
            GetFloor(cDA.floorIndex).caseList.Add(cDA);
        }

        foreach (string item in row["boxes"].ToString().Split(','))
        {
            string[] temp = item.Split('_');
            StoreCaseBoxEntityData bDA = new StoreCaseBoxEntityData();
            bDA.floorIndex = int.Parse(temp[0]);
            bDA.caseIndex = int.Parse(temp[1]);
            bDA.boxIndex = int.Parse(temp[2]);
            bDA.propsID = int.Parse(temp[3]);
            // A box must come after its case, because Find returns null when no case on that floor
            // has the index.
            StoreInsideCaseEntityData cDA = GetFloor(bDA.floorIndex).caseList.Find(c => c.caseIndex == bDA.caseIndex);
            bDA.caseEtyDA = cDA;
            // The as cast yields null for a box placed in a visit case.
            bDA.shelfFDA = cDA.function as SCBaseShelfFunctionData;
            cDA.boxList.Add(bDA);
            // 道具上架的地址 "楼层,展柜,箱子"
            string pos = bDA.floorIndex + "," + bDA.caseIndex + "," + bDA.boxIndex;
            bDA.spiDA = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(bDA.propsID);
            bDA.spiDA.caseBoxPos = pos;
            bDA.spiDA.caseCount = int.Parse(temp[4]);
            // Two boxes at the same position throw here. Two boxes of one props both load, but the
            // props' caseBoxPos and caseCount keep only the last box's values.
            caseBoxDic.Add(pos, bDA);
        }

        foreach (string item in row["frontCases"].ToString().Split(','))
        {
            string[] temp = item.Split('_');
            StoreFrontCaseEntityData fcDA = new StoreFrontCaseEntityData();
            fcDA.caseIndex = int.Parse(temp[0]);
            fcDA.caseID = int.Parse(temp[1]);
            fcDA.cVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(fcDA.caseID);
            frontCaseList.Add(fcDA);
        }

        // The first listed floor is the one shown. An empty floors cell never gets this far,
        // because int.Parse of "" throws earlier.
        CurrFloorIndex = floorList[0].floorIndex;
        foreach (string item in row["visitors"].ToString().Split(','))
        {
            StoreVisitorInfoData sviDA = new StoreVisitorInfoData();
            sviDA.id = int.Parse(item);
            sviDA.isNew = true;
            sviDA.isOpen = true;
            sviDA.taskList = new List<TaskData>();
            openVisitorList.Add(sviDA);
        }

        SCBaseCounterFunctionData counter = new SCBaseCounterFunctionData();
        // The counter cell is a position in frontCaseList, that is, the order of the frontCases
        // cell, not a caseIndex value.
        counter.sfcEtyDA = frontCaseList[int.Parse(row["counter"].ToString())];
        freeCounterList.Add(counter);
    }

    private StoreFloorEntityData GetFloor(int floorIndex)
    {
        return floorList.Find(f => f.floorIndex == floorIndex);
    }

    public StoreCaseBoxEntityData GetStoreCaseBoxEtyData(string caseBoxPos)
    {
        // Throws KeyNotFoundException for an unknown position, including the empty caseBoxPos of a
        // props that is in no box.
        return caseBoxDic[caseBoxPos];
    }

    //楼层里该展柜的数量，楼层-1为门前
    public int GetStoreCaseCountInFloor(int floorIndex, int caseId)
    {
        // Example: front cases with ids 3, 3 and 5 give 2 for caseId 3 and 0 for caseId 7.
        if (floorIndex == -1)
            return frontCaseList.FindAll(c => c.caseID == caseId).Count;
        return GetFloor(floorIndex).caseList.FindAll(c => c.caseID == caseId).Count;
    }

    /// <summary>
    /// Puts a case into the slot of caseUI (StoreCaseItemUI or StoreFrontCaseItemUI) and lists it
    /// for a clerk to build. A clerk building the slot's previous case is freed by OnCaseChange.
    /// </summary>
    public void BuildingCase(BaseUI caseUI, int caseId)
    {
        CaseVO cVO = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(caseId);
        // Any other caseUI is treated as a front case; a type that is neither makes the as cast
        // null, and the code below throws.
        if (caseUI is StoreCaseItemUI)
        {
            StoreCaseItemUI itemUI = caseUI as StoreCaseItemUI;
            itemUI.caseEtyDA.caseID = caseId;
            itemUI.caseEtyDA.cVO = cVO;
            itemUI.caseEtyDA.buildProgress = 0;
            // Only inside cases raise this event; the front case branch below has no such
            // dispatch.
            itemUI.caseEtyDA.OnCaseChange.Dispatcher();
            itemUI.Refresh();
            // The Contains check keeps a slot that is rebuilt twice from being queued twice.
            if (!buildingCaseList.Contains(itemUI))
                buildingCaseList.Add(itemUI);
        }
        else
        {
            StoreFrontCaseItemUI itemUI = caseUI as StoreFrontCaseItemUI;
            itemUI.sfcEtyDA.caseID = caseId;
            itemUI.sfcEtyDA.cVO = cVO;
            itemUI.sfcEtyDA.buildProgress = 0;
            itemUI.Refresh();
            if (!buildingFrontCaseList.Contains(itemUI))
                buildingFrontCaseList.Add(itemUI);
        }
    }

    //营业时每STORE_VISITOR_INTERVAL游戏秒来一位已开启群体的顾客
    private void OnGameTimeChangeHandle(EventData e)
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        // Say the interval is 30: times 59 and 60 fall in slots 1 and 2, so a visitor may come at
        // 60 and not again until 90.
        int slot = gameMgr.GamePassTime / GameConst.STORE_VISITOR_INTERVAL;
        if (slot == visitorTimeSlot)
            return;
        // The slot is saved before the hour check, so closed hours use up their slots and the
        // first visitor after opening waits for the next boundary. A tick that skips several slots
        // brings only one visitor.
        visitorTimeSlot = slot;
        int hour = gameMgr.GetCurrHour();
        if (hour < GameConst.STORE_OPEN_HOUR || hour >= GameConst.STORE_CLOSE_HOUR || openVisitorList.Count == 0)
            return;
        StoreVisitorEntityData etyDA = new StoreVisitorEntityData();
        // Integer Random.Range excludes its upper bound, so any opened kind from 0 to Count-1 can
        // be drawn.
        etyDA.sviDA = openVisitorList[Random.Range(0, openVisitorList.Count)];
        // New visitors appear on the floor the player is viewing.
        etyDA.floorIndex = CurrFloorIndex;
        readyVisitorList.Add(etyDA);
    }

    //有货的道具箱里，道具的群体需求有该顾客群体的：箱子 - 道具ID
    public Dictionary<StoreCaseBoxEntityData, int> CheckStoreCrowdBuyProps(StoreVisitorEntityData etyDA)
    {
        Dictionary<StoreCaseBoxEntityData, int> dic = new Dictionary<StoreCaseBoxEntityData, int>();
        foreach (StoreCaseBoxEntityData bDA in caseBoxDic.Values)
        {
            // Only boxes with items on the shelf count, and only if the props lists this visitor's
            // type in its audience. One props in two boxes gives two entries.
            if (bDA.IsActivity && bDA.spiDA.caseCount > 0 && bDA.spiDA.pVO.audience.ContainsKey(etyDA.sviDA.vVO.type))
                dic.Add(bDA, bDA.propsID);
        }
        return dic;
    }

    //可参观且向该顾客群体推荐的展柜：展柜 - 展柜ID
    public Dictionary<StoreInsideCaseEntityData, int> CheckStoreCrowdVisitCase(StoreVisitorEntityData etyDA)
    {
        Dictionary<StoreInsideCaseEntityData, int> dic = new Dictionary<StoreInsideCaseEntityData, int>();
        foreach (StoreFloorEntityData fDA in floorList)
        {
            // Searches every floor, not only the visitor's floor.
            foreach (StoreInsideCaseEntityData cDA in fDA.caseList)
            {
                if (cDA.IsVisitCase && cDA.IsActivity && cDA.cVO.audience.ContainsKey(etyDA.sviDA.vVO.type))
                    dic.Add(cDA, cDA.caseID);
            }
        }
        return dic;
    }
}
