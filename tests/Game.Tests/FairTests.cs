/*
 * Tests the fair's visitor flow: the bus warning and the bus arrival, walk-ins from the street,
 * box opening, buying, queueing and paying, ranking at closing, bus hours and mirrored store
 * layout. VisitorMgr reaches FairStoreUI's private visitorMgr through UIManager's private uiDic by
 * reflection. OpenFairWithoutWalkIns empties every store's readyVisitorList on each game time
 * change. After that, only buses and visitors that the test creates through CreateBusVisitor reach
 * the stores.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FairTests
{
    static FairManager Fair => BaseSingle<FairManager>.GetInstance();
    static FairStoreEntityData Store(int i) => Fair.GetFairStoreData(i);
    static string Screen => EngineHost.DescribeScreen();
    const string UI = "NormalLayer/FairStoreUI(Clone)/";

    static FairVisitorMgr VisitorMgr()
    {
        BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
        object ui = ((Dictionary<string, BaseUI>)typeof(UIManager).GetField("uiDic", f).GetValue(BaseSingle<UIManager>.GetInstance()))["FairStoreUI"];
        return (FairVisitorMgr)typeof(FairStoreUI).GetField("visitorMgr", f).GetValue(ui);
    }

    //街上不来顾客，只有巴士和测试送来的
    internal static void OpenFairWithoutWalkIns()
    {
        Fair.OpenFair();
        // The listener has to be added after OpenFair, so that storeList is filled when it first
        // runs.
        BaseSingle<GameManager>.GetInstance().onGameTimeChange.AddListener(e => Fair.storeList.ForEach(s => s.readyVisitorList.Clear()));
    }

    [Fact]
    public void TheWarningTipCountsDownWithGameTimeUntilTheBusComes()
    {
        TestGame.Boot();
        Fair.OpenFair();
        // No warning shows during the first 29.5 seconds.
        EngineHost.Run(29.5f, 0.5f);
        Assert.DoesNotContain("TipsFairWarn", Screen);
        EngineHost.Run(0.5f, 0.5f);
        // At 30 seconds the tip appears and counts down in game minutes as time runs.
        Assert.Contains("txt_tips: Text \"<color=#09FF00>60分钟后</color>迎来购物高峰\"", Screen);
        EngineHost.Run(15.5f, 0.5f);
        Assert.Contains("txt_tips: Text \"<color=#09FF00>29分钟后</color>迎来购物高峰\"", Screen);
        EngineHost.Run(14.5f, 0.5f);
        // The tip is removed once the bus arrives.
        Assert.False(TestGame.Shows(UI + "tipsLayer/TipsFairWarn(Clone)"));
    }

    [Fact]
    public void TheBusDropsItsPassengersOneByOneAtTheirStoresAndLeaves()
    {
        TestGame.Boot();
        OpenFairWithoutWalkIns();
        EngineHost.Run(60, 0.5f);
        FairVisitorMgr mgr = VisitorMgr();
        // After 60 seconds exactly one bus exists, starting off to the left at x = -550.
        FairVisitorBusEntity bus = Assert.Single(mgr.busList);
        Assert.Equal(-550, bus.transform.anchoredPosition.x);
        EngineHost.Run(3, 0.25f);
        // The bus reaches x = 0 within three seconds, and nobody has stepped off yet.
        Assert.Equal(0, bus.transform.anchoredPosition.x);
        Assert.Empty(mgr.visitorList);
        EngineHost.Run(1, 0.25f);
        //每5点热度一位：4 + 4 + 7 + 7
        Assert.Equal(new[] { 4, 18 }, new[] { mgr.visitorList.Count, bus.data.visitor.Count });
        Assert.True(mgr.visitorList.All(v => v.transform.parent.name == "streetLayer"));
        // Within six more seconds every passenger has walked off. Each one ends up under its own
        // store's visitorShelflayer, with storeIndex matching its data.
        EngineHost.Run(6, 0.25f);
        Assert.Empty(bus.data.visitor);
        List<FairVisitorEntity> inStores = mgr.visitorList.FindAll(v => v.transform.parent.name == "visitorShelflayer");
        Assert.NotEmpty(inStores);
        Assert.True(inStores.All(v => v.storeIndex == v.data.storeIndex && v.transform.parent.parent == Store(v.storeIndex).assets.transfrom));
        EngineHost.Run(4, 0.25f);
        // The bus then leaves, and its truck image is off screen.
        Assert.Empty(mgr.busList);
        Assert.DoesNotContain("img_truck", Screen);
    }

    [Fact]
    public void ABusStillOnItsWayAtClosingLeavesWithTheFair()
    {
        TestGame.Boot();
        // Running 240 seconds first makes the fair open late enough for a bus to still be on its
        // way at closing.
        EngineHost.Run(240, 1);
        Fair.OpenFair();
        EngineHost.Run(29, 1);
        EngineHost.Step(230 / 120f); // 17:01:50发车，18:01:50到
        EngineHost.Run(29, 1);
        EngineHost.Run(1, 0.5f);
        TestGame.Root("UIRoot").Find("PopLayer/ShowFairResultUI(Clone)/panel/btn_confirm").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        EngineHost.Run(2, 1);
        // After confirming the result, no bus tip is left in the tips layer.
        Assert.Equal(0, TestGame.Root("UIRoot").Find(UI + "tipsLayer").childCount);
    }

    [Fact]
    public void ClerksOpenTheBoxesOfTheirPropsBehindAProgressBar()
    {
        TestGame.Boot();
        Fair.OpenFair();
        FairStoreBoxEntityData box = Fair.GetFairCaseBoxData("0,0");
        EngineHost.Run(4, 0.5f);
        // No progress bar shows in the first four seconds.
        Assert.DoesNotContain("SliderUI", Screen);
        EngineHost.Run(1, 0.5f);
        Assert.True(TestGame.Shows(UI + "tipsLayer/SliderUI(Clone)/img_bar"));
        Assert.True(box.itemUI.box.activeInHierarchy);
        // During the bar the box is still closed and inactive.
        Assert.False(box.IsActivity);
        EngineHost.Run(4, 0.5f);
        // Four seconds later the box is active, and its cover is hidden.
        Assert.True(box.IsActivity);
        Assert.False(box.itemUI.box.activeInHierarchy);
        Assert.True(TestGame.Shows(UI + "storeLayer/FairStoreLaneUI(Clone)/shop/FairStoreBoxItemUI(Clone)/img_props"));
        EngineHost.Run(10, 0.5f);
        Assert.True(Fair.storeList.All(s => s.emptyCasePropsList.Count == 0));
        // Within ten more seconds every prop is placed and all 12 boxes are active: 4 stores × 3
        // slots, with i/3 as the store and i%3 as the slot.
        Assert.True(Enumerable.Range(0, 12).All(i => Fair.GetFairCaseBoxData(i / 3 + "," + i % 3).IsActivity));
        Assert.DoesNotContain("SliderUI", Screen);
    }

    [Fact]
    public void AVisitorBuysQueuesPaysWhenTheCounterClerkIsInPlaceAndLeaves()
    {
        TestGame.Boot();
        OpenFairWithoutWalkIns();
        EngineHost.Run(20, 0.5f);
        FairVisitorMgr mgr = VisitorMgr();
        FairStoreEntityData store = Store(0);
        // One visitor for store 0 targeting two props, with IDs 1 and 2.
        mgr.CreateBusVisitor(0, 2);
        FairVisitorEntityData vDA = mgr.visitorList[0].data;
        Assert.Equal(new[] { 1, 2 }, vDA.targetDic.Values.OrderBy(id => id));
        for (int i = 0; i < 200 && store.waitToPaymentVisitorList.Count == 0; i++)
            EngineHost.Step(0.1f);
        Assert.Equal(new Dictionary<int, int> { { 1, 1 }, { 2, 1 } }, vDA.shoppingDic);
        // The visitor took one of each prop, so box "0,0" shows 19 left.
        Assert.Equal("19", Fair.GetFairCaseBoxData("0,0").itemUI.transfrom.Find("txt_count").GetComponent<UnityEngine.UI.Text>().text);
        Assert.NotNull(store.CounterClerk);
        // A counter clerk has been assigned but is not yet in place.
        Assert.False(store.hasWorkCounter);
        for (int i = 0; i < 100 && !store.hasWorkCounter; i++)
            EngineHost.Step(0.1f);
        Assert.True(store.hasWorkCounter);
        Assert.Equal(0, store.sellCount);
        EngineHost.Run(8, 0.5f);
        // Payment happens only once the counter clerk works. It then counts 2 sales, frees the
        // counter and lets the visitor leave.
        Assert.Equal(2, store.sellCount);
        Assert.Empty(store.waitToPaymentVisitorList);
        Assert.False(store.hasWorkCounter);
        Assert.Null(store.CounterClerk);
        Assert.Empty(mgr.visitorList);
    }

    [Fact]
    public void EveryTenGameMinutesAWalkInComesFromTheStreetToAStoreWithHeatAndShopsThere()
    {
        TestGame.Boot();
        Fair.OpenFair();
        FairVisitorMgr mgr = VisitorMgr();
        //热度被抢光或抢成负数的店没人来
        Store(0).storeHeat = Store(3).storeHeat = 0;
        Store(1).storeHeat = -5;
        EngineHost.Run(5, 0.5f);
        Assert.Empty(mgr.visitorList);
        EngineHost.Run(0.5f, 0.5f);
        // At 5.5 seconds the first walk-in appears at (-440, -25). It is bound to store 2, the
        // only store with positive heat.
        FairVisitorEntity v = Assert.Single(mgr.visitorList);
        Assert.Equal(new Vector2(-440, -25), v.transform.anchoredPosition);
        Assert.Equal(2, v.data.storeIndex);
        //巴士十点前还没到，卖出的都是街上来的
        EngineHost.Run(40, 0.5f);
        Assert.True(Store(2).sellCount > 0);
        // Stores with zero or negative heat sell nothing.
        Assert.Equal(0, Store(0).sellCount + Store(1).sellCount + Store(3).sellCount);
    }

    [Fact]
    public void AtTheClosingHourTheStoresAreRankedBySales()
    {
        TestGame.Boot();
        Fair.OpenFair();
        EngineHost.Run(299, 1);
        // No store has a rank before closing.
        Assert.True(Fair.storeList.All(s => s.sellRank == 0));
        EngineHost.Run(2, 1);
        Assert.Equal(18, BaseSingle<GameManager>.GetInstance().GetCurrHour());
        Assert.True(Fair.storeList.Sum(s => s.sellCount) > 0);
        foreach (FairStoreEntityData s in Fair.storeList)
            Assert.Equal(1 + Fair.storeList.Count(o => o.sellCount > s.sellCount), s.sellRank);
        int count = VisitorMgr().visitorList.Count;
        Vector2[] pos = VisitorMgr().visitorList.Select(v => v.transform.anchoredPosition).ToArray();
        EngineHost.Run(5, 1);
        // After closing, visitors stop moving.
        Assert.Equal(pos, VisitorMgr().visitorList.Select(v => v.transform.anchoredPosition).ToArray());
    }

    [Fact]
    public void BusesLeaveEveryThreeHoursFromTheNextHourAndArriveBeforeClosing()
    {
        TestGame.Boot();
        // At boot the buses leave at hours 9, 12 and 15. After 150 seconds only 14 remains, and
        // after 300 seconds only 19.
        Assert.Equal(new List<int> { 9, 12, 15 }, FairFormulaUtility.GetVisitorBusInterval());
        EngineHost.Run(5 * 30, 1);
        Assert.Equal(new List<int> { 14 }, FairFormulaUtility.GetVisitorBusInterval());
        EngineHost.Run(5 * 30, 1);
        Assert.Equal(new List<int> { 19 }, FairFormulaUtility.GetVisitorBusInterval());
    }

    [Fact]
    public void OddStoresAreMirroredBoxesLeftCounterRight()
    {
        TestGame.Boot();
        Fair.OpenFair();
        FairVisitorMgr mgr = VisitorMgr();
        // Even stores place boxes at positive x. Odd stores mirror them to negative x.
        Assert.Equal(new[] { 100f, 300f, -100f, -300f }, new[] { mgr.GetStoreBoxPos(0, 0), mgr.GetStoreBoxPos(2, 2), mgr.GetStoreBoxPos(1, 0), mgr.GetStoreBoxPos(3, 2) });
        Assert.Equal(-200, Fair.GetFairCaseBoxData("3,1").itemUI.transfrom.anchoredPosition.x);
        mgr.CreateBusVisitor(3, 1);
        FairVisitorEntity v = mgr.visitorList[0];
        mgr.SetVisitorLayer(v, 3, 0);
        // SetVisitorLayer with 3, 0 places the visitor at (-440, 100), and with 2, 1 at (-440, 0).
        Assert.Equal(new Vector2(-440, 100), v.transform.anchoredPosition);
        mgr.SetVisitorLayer(v, 2, 1);
        Assert.Equal(new Vector2(-440, 0), v.transform.anchoredPosition);
    }

    [Fact]
    public void TheBuyAmountComesFromTheBoxHeatAndIsCappedByTheStock()
    {
        TestGame.Boot();
        Fair.OpenFair();
        EngineHost.Run(20, 0.5f);
        FairVisitorMgr mgr = VisitorMgr();
        //纪念相框人气20：每人买1到3个
        for (int i = 0; i < 5; i++)
            mgr.CreateBusVisitor(2, 4);
        EngineHost.Run(12, 0.5f);
        FairPropsInfoData fpiDA = Store(2).GetFairPropsInfoData(5);
        // Five visitors remove between 6 and 15 of the 20 frames in stock.
        Assert.InRange(20 - fpiDA.storeCount, 6, 15);

        // With only one frame left, the purchase is capped at 1 and the stock reaches 0.
        fpiDA.storeCount = 1;
        mgr.CreateBusVisitor(2, 4);
        EngineHost.Run(12, 0.5f);
        Assert.Equal(0, fpiDA.storeCount);
        mgr.CreateBusVisitor(2, 4);
        // A visitor created once the stock is gone gets no targets.
        Assert.Empty(mgr.visitorList.Last().data.targetDic);
    }
}
