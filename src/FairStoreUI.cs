/*
 * Runs the fair screen from ShowUI to the result, and FairManager must be filled by OpenFair
 * before it is shown. ShowUI builds a lane and up to three box views per store, then creates the
 * visitor and clerk managers. It starts the per-frame runner and the game-time listener that
 * brings street visitors. Each tick checks the hour first; at closing it stops everything, ranks
 * the stores and opens our result. The result callback pays the rewards, removes the last listener
 * and destroys the lanes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fair: the street where the visitor bus stops, one lane per store (top down in store order;
/// odd stores mirrored: boxes on the left, counter on the right) and the tips layer. Showing it
/// starts the fair's visitors (by bus and from the street) and clerks, run every frame until the
/// closing hour, when the stores are ranked by sales and our result is shown; confirming it adds
/// the rewards and closes the fair. Store tips (ADD_STORE_TIPS) show for 3 seconds.
/// </summary>
public class FairStoreUI : BaseUI
{
    public RectTransform streetLayer;
    public RectTransform tipsLayer;
    public Dictionary<int, float> visitorShelfPosYDic = new Dictionary<int, float>();
    public Dictionary<int, float> casePropsPosXDic = new Dictionary<int, float>();
    public Dictionary<int, float> counterPosXDic = new Dictionary<int, float>();

    private RectTransform storeLayer;
    private FairVisitorMgr visitorMgr;
    private FairClerkMgr clerkMgr;
    private GameRunner runner;
    private int visitorTimeSlot;//上一位街上的顾客来的时段

    public FairStoreUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        streetLayer = GetComponentByChild<RectTransform>("streetLayer");
        storeLayer = GetComponentByChild<RectTransform>("storeLayer");
        tipsLayer = GetComponentByChild<RectTransform>("tipsLayer");
        //双数店的箱子在右：0-2，单数店的在左：3-5
        for (int i = 0; i < 3; i++)
        {
            // Even stores get boxes at 100, 200 and 300; odd stores, under keys 3 to 5, at -100,
            // -200 and -300.
            casePropsPosXDic[i] = 100 + i * 100;
            casePropsPosXDic[i + 3] = -100 - i * 100;
        }
        // Created once here; ShowUI starts it and the closing hour stops it.
        runner = new GameRunner(OnRunnerHandle, 0, 0);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        FairManager fairMgr = BaseSingle<FairManager>.GetInstance();
        foreach (FairStoreEntityData fsDA in fairMgr.storeList)
        {
            int i = fsDA.storeIndex;
            visitorShelfPosYDic[i] = 100;
            counterPosXDic[i] = i % 2 == 1 ? 300 : -300;
            FairStoreLaneUI lane = FairStoreLaneUI.GetNewEntity();
            lane.SetParent(storeLayer);
            // Lanes are stacked 300 apart starting from y 450, so store 0 is at 450 and store 3 at
            // -450.
            lane.transfrom.anchoredPosition = new Vector2(0, 450 - i * 300);
            lane.SetData(fsDA);
            for (int b = 0; b < 3; b++)
            {
                FairStoreBoxEntityData fsbDA = fairMgr.GetFairCaseBoxData(i + "," + b);
                // A store with fewer than three props skips the missing slots.
                if (fsbDA == null)
                    continue;
                FairStoreBoxItemUI boxUI = FairStoreBoxItemUI.GetNewEntity();
                boxUI.SetParent(lane.transfrom.Find("shop"));
                // Same position rule as FairClerkMgr.GetStoreBoxPos, so both give the same x for a
                // box.
                boxUI.transfrom.anchoredPosition = new Vector2(casePropsPosXDic[i % 2 == 1 ? b + 3 : b], 100);
                boxUI.SetData(fsbDA);
            }
        }

        visitorMgr = new FairVisitorMgr(this);
        clerkMgr = new FairClerkMgr(this);
        // The lanes must already exist, because creating the clerks calls ChangeLayer, which reads
        // each store's lane.
        visitorMgr.InitFairData();
        clerkMgr.InitFairData();
        visitorMgr.StartFair();
        // Starting from the current slot means the first street visitor comes at the next slot
        // boundary, not at once.
        visitorTimeSlot = BaseSingle<GameManager>.GetInstance().GamePassTime / GameConst.STORE_VISITOR_INTERVAL;
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        runner.Start();
        BaseSingle<EventManager>.GetInstance().AddListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
    }

    private void OnRunnerHandle(float t)
    {
        // The closing check comes before any update, so no visitor or clerk is updated after
        // closing.
        if (BaseSingle<GameManager>.GetInstance().GetCurrHour() >= GameConst.FAIR_CLOSE_HOUR)
        {
            runner.Stop();
            visitorMgr.StopFair();
            BaseSingle<GameManager>.GetInstance().onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
            RankStores();
            ShowFairResultUI.OnComplete.AddListener(OnResultCompleteHandle);
            ShowFairResultUI.ShowShowFairResultUI(BaseSingle<FairManager>.GetInstance().GetFairStoreData(0));
            return;
        }
        visitorMgr.Update();
        clerkMgr.Update();
    }

    //开展时每STORE_VISITOR_INTERVAL游戏秒从街上来一位顾客
    private void OnGameTimeChangeHandle(EventData e)
    {
        // GamePassTime 1190 is slot 1 and 1250 is slot 2, so that step adds one visitor; a jump
        // over several slots still adds just one.
        int slot = BaseSingle<GameManager>.GetInstance().GamePassTime / GameConst.STORE_VISITOR_INTERVAL;
        if (slot != visitorTimeSlot)
        {
            visitorTimeSlot = slot;
            BaseSingle<FairManager>.GetInstance().AddStreetVisitor();
        }
    }

    //按销量排名，销量相同名次相同
    private void RankStores()
    {
        List<FairStoreEntityData> storeList = BaseSingle<FairManager>.GetInstance().storeList;
        foreach (FairStoreEntityData fsDA in storeList)
            fsDA.sellRank = 1 + storeList.FindAll(s => s.sellCount > fsDA.sellCount).Count;
    }

    private void OnAddStoreTipsHandle(EventData e)
    {
        RectTransform tip = StoreEntityTipsUI.GetTipEntity("TipsFairWarn");
        tip.SetParent(tipsLayer, false);
        tip.anchoredPosition = new Vector2(-246f, -459f);
        tip.GetComponentByChild<Text>("obj/bg/txt_tips").text = e.GetParameter<string>("tips");
        Object.Destroy(tip.gameObject, 3);
    }

    //领奖后闭展
    private void OnResultCompleteHandle(EventData e)
    {
        // This clears every OnComplete listener, not only this one.
        ShowFairResultUI.OnComplete.RemoveAllListener();
        BaseSingle<UIManager>.GetInstance().HideUI(ShowFairResultUI.UIName);
        FairManager fairMgr = BaseSingle<FairManager>.GetInstance();
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        gameMgr.Money += fairMgr.rewardMoney;
        gameMgr.Coin += fairMgr.rewardCoin;
        BaseSingle<EventManager>.GetInstance().RemoveListener("ADD_STORE_TIPS", OnAddStoreTipsHandle);
        // The managers clean up while their clerks and stores still exist, before the lanes are
        // destroyed.
        visitorMgr.CleanFairData();
        clerkMgr.CleanFairData();
        // The lanes with their boxes and clerks go, so the next fair builds its own.
        for (int i = storeLayer.childCount - 1; i >= 0; i--)
            Object.Destroy(storeLayer.GetChild(i).gameObject);
        HideUI();
    }
}
