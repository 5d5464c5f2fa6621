/*
 * InitUI builds everything once from MyStoreManager's data: a RectTransform per floor under
 * storeLayer, keyed by floorIndex; a StoreCaseItemUI per case slot with its box UIs; and the front
 * case UIs. It then constructs the truck, clerk and visitor managers and starts them in that
 * order. After that it subscribes to the tips and cargo events and starts the runner last. On
 * every runner tick it checks the hour, opens or closes the store only when that state flips, then
 * updates all three managers whether the store is open or not.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store on the street: the street, store and tips layers, a layer per floor with the cases
/// and boxes of MyStoreManager, and the front cases. From when it is made, shown or hidden, it runs
/// the store's managers every frame and opens and closes the store at the fixed hours of the clock.
/// </summary>
public class StorefrontUI : BaseUI
{
    public RectTransform streetLayer;
    public RectTransform storeLayer;
    public RectTransform tipsLayer;
    public Dictionary<int, RectTransform> floorDic;

    private Text txt_tips;
    private List<StoreCaseBoxItemUI> boxItemList;
    private StoreTruckMgr truckMgr;
    private StoreClerkMgr clerkMgr;
    private StoreVisitorMgr visitorMgr;
    private GameRunner runner;
    private bool isOpen;

    public StorefrontUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        streetLayer = GetComponentByChild<RectTransform>("streetLayer");
        storeLayer = GetComponentByChild<RectTransform>("storeLayer");
        tipsLayer = GetComponentByChild<RectTransform>("tipsLayer");
        txt_tips = GetComponentByChild<Text>("tipsLayer/txt_tips");
        txt_tips.text = string.Empty;

        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        floorDic = new Dictionary<int, RectTransform>();
        boxItemList = new List<StoreCaseBoxItemUI>();
        foreach (StoreFloorEntityData fDA in msm.floorList)
        {
            RectTransform floor = new GameObject("floor" + fDA.floorIndex).transform as RectTransform;
            floor.SetParent(storeLayer, false);
            floorDic[fDA.floorIndex] = floor;
            foreach (StoreInsideCaseEntityData cDA in fDA.caseList)
            {
                StoreCaseItemUI caseUI = StoreCaseItemUI.GetNewEntity();
                caseUI.SetParent(floor);
                // 偶数号在左边，奇数号在右边，箱子从展柜的x起往右排
                caseUI.transfrom.anchoredPosition = new Vector2(cDA.caseIndex % 2 == 0 ? -330 : 0, GameConst.STORE_LAYER_POS_Y[cDA.GetCaseLayer()]);
                caseUI.SetData(cDA);
                foreach (StoreCaseBoxEntityData bDA in cDA.boxList)
                {
                    StoreCaseBoxItemUI boxUI = StoreCaseBoxItemUI.GetNewEntity();
                    boxUI.SetParent(caseUI.transfrom);
                    // Boxes are children of their case, spaced 60 apart starting at x 60: boxIndex
                    // 2 sits at 180.
                    boxUI.transfrom.anchoredPosition = new Vector2(60 + bDA.boxIndex * 60, 0);
                    boxUI.SetData(bDA);
                    // The list is kept so the cargo event can refresh every box.
                    boxItemList.Add(boxUI);
                }
            }
        }
        foreach (StoreFrontCaseEntityData fcDA in msm.frontCaseList)
        {
            StoreFrontCaseItemUI frontUI = StoreFrontCaseItemUI.GetNewEntity();
            frontUI.SetParent(storeLayer);
            // Front cases run leftward from x 100, 150 apart, on the y of layer 0: caseIndex 2
            // sits at -200.
            frontUI.transfrom.anchoredPosition = new Vector2(100 - fcDA.caseIndex * 150, GameConst.STORE_LAYER_POS_Y[0]);
            frontUI.SetData(fcDA);
        }

        truckMgr = new StoreTruckMgr(this);
        clerkMgr = new StoreClerkMgr(this);
        visitorMgr = new StoreVisitorMgr(this);
        runner = new GameRunner(OnRunnerHandle, 0, 0);
        truckMgr.StartStore();
        clerkMgr.StartStore();
        visitorMgr.StartStore();
        BaseSingle<EventManager>.GetInstance().AddListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
        // 在卡车管理之后收听，卸货的库存和自动上架已算好
        BaseSingle<EventManager>.GetInstance().AddListener("DISCHARGE_CARGO_COMPLETE", OnDischargeCargoCompleteHandle);
        // The runner starts after the managers and listeners are set up, so the first tick finds
        // them ready.
        runner.Start();
    }

    private void OnRunnerHandle(float t)
    {
        int hour = BaseSingle<GameManager>.GetInstance().GetCurrHour();
        // The open range includes the opening hour but not the closing one: with limits 9 and 21,
        // hour 9 opens the store and hour 21 closes it.
        bool open = hour >= GameConst.STORE_OPEN_HOUR && hour < GameConst.STORE_CLOSE_HOUR;
        // isOpen starts false, so a store made during open hours opens on the first tick. One made
        // outside them triggers nothing until opening time.
        if (open != isOpen)
        {
            isOpen = open;
            if (isOpen)
                OpenStore();
            else
                CloseStore();
        }
        truckMgr.Update();
        clerkMgr.Update();
        visitorMgr.Update();
    }

    private void OpenStore()
    {
        truckMgr.OpenStore();
        visitorMgr.OpenStore();
    }

    private void CloseStore()
    {
        truckMgr.CloseStore();
        //关门后顾客不再找新的东西，买了的结账后离开
        visitorMgr.CleanStoreVisitor();
    }

    private void OnAddStoreTipsHandle(EventData e)
    {
        // The new tip replaces the previous one.
        txt_tips.text = e.GetParameter<string>("tips");
    }

    private void OnDischargeCargoCompleteHandle(EventData e)
    {
        // Every box is refreshed, not only the boxes the cargo touched.
        foreach (StoreCaseBoxItemUI boxUI in boxItemList)
            boxUI.Refresh();
    }
}
