/*
 * Follows customers through the store: arrival while open, taking goods from cases, queueing and
 * paying at the counter, and leaving. Each step checks feedback scores, stock counts and the
 * screen. Come adds one chosen visitor to the ready list and steps the engine once so the store
 * takes it in, and a game-time listener clears the ready list so no other visitors join. Entity
 * walks private fields by reflection, from UIManager's uiDic through StorefrontUI's visitorMgr to
 * its visitorList, to reach the on-screen entity bound to a visitor's data.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreVisitorTests
{
    static MyStoreManager Store => BaseSingle<MyStoreManager>.GetInstance();
    static GameManager Game => BaseSingle<GameManager>.GetInstance();
    static StorePropsInfoData Props(int id) => Game.GetStorePropsInfoData(id);
    static string Screen => EngineHost.DescribeScreen();

    //只来测试放进来的顾客
    static StoreVisitorEntityData Come(int visitorId, bool hasTask = false)
    {
        // Registered again on every call, so a test calling Come twice adds two listeners. Both
        // only clear the same list.
        Game.onGameTimeChange.AddListener(e => Store.readyVisitorList.Clear());
        // isNew is set so the new-customer banner can be asserted. An open task is added only when
        // hasTask is true.
        StoreVisitorInfoData sviDA = new StoreVisitorInfoData { id = visitorId, isNew = true, taskList = new List<TaskData>() };
        if (hasTask)
            sviDA.taskList.Add(new TaskData { isOpen = true });
        StoreVisitorEntityData etyDA = new StoreVisitorEntityData { sviDA = sviDA, floorIndex = 1 };
        Store.readyVisitorList.Add(etyDA);
        // One half-second step lets the store take the visitor from the ready list into play.
        EngineHost.Step(0.5f);
        return etyDA;
    }

    static StoreVisitorEntity Entity(StoreVisitorEntityData etyDA)
    {
        BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
        // Throws if StorefrontUI is not in uiDic or a field name does not match. List.Find returns
        // null when no entity is bound to the data.
        object ui = ((Dictionary<string, BaseUI>)typeof(UIManager).GetField("uiDic", f).GetValue(BaseSingle<UIManager>.GetInstance()))["StorefrontUI"];
        object mgr = typeof(StorefrontUI).GetField("visitorMgr", f).GetValue(ui);
        return ((List<StoreVisitorEntity>)typeof(StoreVisitorMgr).GetField("visitorList", f).GetValue(mgr)).Find(e => e.data == etyDA);
    }

    [Fact]
    public void VisitorsOfTheOpenKindsComeWhileTheStoreIsOpen()
    {
        TestGame.Boot();
        // No visitor arrives in the first 29.5 s. One more second brings exactly one, with an id
        // from 1 to 4.
        EngineHost.Run(29.5f, 0.5f);
        Assert.Empty(Store.existenceVisitor);

        EngineHost.Run(1, 0.5f);
        StoreVisitorEntityData etyDA = Assert.Single(Store.existenceVisitor);
        Assert.InRange(etyDA.sviDA.id, 1, 4);
        Assert.True(TestGame.Shows("NormalLayer/StorefrontUI(Clone)/streetLayer/VisitorImageUI(Clone)/img_icon"));
        EngineHost.Run(4, 0.5f);
        Assert.Single(Store.existenceVisitor);
        EngineHost.Run(3, 0.5f);
        Assert.Equal(2, Store.existenceVisitor.Count);
        Assert.Contains("txt_name: Text \"新顾客光临：" + etyDA.sviDA.vVO.name + "\"", Screen);
    }

    [Fact]
    public void AVisitorShopsVisitsACaseQueuesIsServedAtTheCounterAndLeaves()
    {
        TestGame.Boot();
        StoreVisitorEntityData etyDA = Come(2);
        StoreVisitorInfoData sviDA = etyDA.sviDA;
        EngineHost.Run(7.5f, 0.5f);
        Assert.Contains("txt_name: Text \"新顾客光临：上班族\"", Screen);

        EngineHost.Run(10, 0.5f);
        // After shopping, props 1 has 3 left in its case and 19 in stock, props 2 has 14 in stock,
        // one of each was taken, and feedback stands at 3.
        Assert.Equal(new[] { 3, 19, 14 }, new[] { Props(1).caseCount, Props(1).storeCount, Props(2).storeCount });
        Assert.Equal(new Dictionary<int, int> { { 2, 1 }, { 1, 1 } }, etyDA.shoppingDic);
        Assert.Equal(3, etyDA.feedback);

        EngineHost.Run(9, 0.5f);
        // While the visitor occupies a case's visitor slot its own assets are hidden. Three
        // seconds later feedback has risen to 8 and the slot is gone.
        Assert.Contains("StoreCaseVisitorSlotItemUI(Clone)\n                Image: Image visitor_02", Screen);
        Assert.False(Entity(etyDA).assets.gameObject.activeSelf);
        EngineHost.Run(3, 0.5f);
        Assert.Equal(8, etyDA.feedback);
        Assert.DoesNotContain("StoreCaseVisitorSlotItemUI", Screen);

        EngineHost.Run(5, 0.5f);
        // 188 is the front place of the counter queue, the same value the queue test uses.
        Assert.Equal(188, Entity(etyDA).transform.anchoredPosition.x);
        Assert.Single(Store.waitToPaymentVisitorList);
        int money = Game.Money;
        EngineHost.Run(8, 0.5f);
        // Payment adds 50 in total and records one sale for each of the two props.
        Assert.Equal(money + 20 + 30, Game.Money);
        Assert.Equal(new[] { 1, 1 }, new[] { Props(1).saleCount, Props(2).saleCount });
        Assert.True(Entity(etyDA).assets.transfrom.Find("img_backet").gameObject.activeSelf);

        EngineHost.Run(5, 0.5f);
        Assert.Empty(Store.existenceVisitor);
        Assert.DoesNotContain("VisitorImageUI", Screen);
        // After leaving, the visitor info holds a feedback of 1, separate from the visit's score
        // of 8.
        Assert.Equal(1, sviDA.feedback);
        Assert.Single(Store.freeCounterList);
    }

    [Fact]
    public void AVisitorWhoFindsNothingPassesBy()
    {
        TestGame.Boot();
        // With the cases of props 1 and 3 empty, visitor 1 gets no targets and leaves within 7 s
        // without a banner.
        Props(1).caseCount = Props(3).caseCount = 0;
        StoreVisitorEntityData etyDA = Come(1);
        Assert.Empty(etyDA.targetDic);
        Assert.Empty(etyDA.visitCaseDic);
        EngineHost.Run(7, 0.5f);
        Assert.Empty(Store.existenceVisitor);
        Assert.DoesNotContain("VisitorImageUI", Screen);
        Assert.DoesNotContain("新顾客", Screen);
    }

    [Fact]
    public void VisitorsLeftWaitingTooLongGiveTheQueuePenaltyAndTheQueueMovesUpWhenOneIsServed()
    {
        TestGame.Boot();
        // Removing the only free counter makes both visitors queue, at 188 and 218, 30 apart.
        SCBaseCounterFunctionData counter = Store.freeCounterList[0];
        Store.freeCounterList.Clear();
        StoreVisitorEntityData second = Come(3);
        StoreVisitorEntityData first = Come(3);
        EngineHost.Run(24, 0.5f);
        Assert.Equal(new[] { 188f, 218f }, new[] { Entity(first).transform.anchoredPosition.x, Entity(second).transform.anchoredPosition.x });
        Assert.Equal(new[] { 2, 2 }, new[] { first.feedback, second.feedback });

        // Waiting 5.5 s longer drops both feedbacks from 2 to 1, shows a dislike tip and makes one
        // of them complain.
        EngineHost.Run(5.5f, 0.5f);
        Assert.Equal(new[] { 1, 1 }, new[] { first.feedback, second.feedback });
        Assert.Contains("TipsDIslike(Clone)", Screen);
        Assert.Contains(Entity(second).transform.GetComponentByChild<Text>("TalkUI(Clone)/txt_talk").text, new[] { "怎么还不结账?", "等太久了!" });

        // With the counter back, the front visitor moves to 120 to be served and the other moves
        // up to 188.
        Store.freeCounterList.Add(counter);
        EngineHost.Run(3.5f, 0.5f);
        Assert.Equal(new[] { 120f, 188f }, new[] { Entity(first).transform.anchoredPosition.x, Entity(second).transform.anchoredPosition.x });
    }

    [Fact]
    public void AVisitorWithATaskAsksAtAnOnShelfBoxAndLeaves()
    {
        TestGame.Boot();
        // Only props 1 stays on shelf. The task visitor walks to its box on floor1 and leaves
        // without buying, so stock stays at 20.
        Props(2).OffShelf();
        Props(3).OffShelf();
        StoreVisitorEntityData etyDA = Come(1, true);
        EngineHost.Run(4, 0.5f);
        Assert.Equal("floor1", Entity(etyDA).transform.parent.name);
        Assert.InRange(Entity(etyDA).transform.anchoredPosition.x, -300, -240);
        EngineHost.Run(12, 0.5f);
        Assert.Empty(Store.existenceVisitor);
        Assert.Equal(20, Props(1).storeCount);

        // With props 1 off the shelf too, the task visitor does not enter at all.
        Props(1).OffShelf();
        Come(1, true);
        Assert.Empty(Store.existenceVisitor);
    }

    [Fact]
    public void PropsGoBackToStockWhenAVisitorLeavesWithoutPaying()
    {
        TestGame.Boot();
        StoreVisitorEntityData etyDA = Come(2);
        EngineHost.Run(12, 0.5f);
        Assert.Equal(new[] { 2, 14 }, new[] { Props(2).caseCount, Props(2).storeCount });
        // Forcing leave empties shoppingDic and puts the item back, so stock goes from 14 to 15
        // and no sale is recorded.
        Entity(etyDA).ChangeBehavior(StoreVisitorBehaviorType.leave);
        Assert.Empty(etyDA.shoppingDic);
        Assert.Equal(15, Props(2).storeCount);
        EngineHost.Run(10, 0.5f);
        Assert.Empty(Store.existenceVisitor);
        Assert.Equal(0, Props(2).saleCount);
    }

    [Fact]
    public void AShortShelfCostsPraiseUnlessItIsAnAutoShelfAndAFullCaseIsNotVisited()
    {
        TestGame.Boot();
        // maxCount 0 makes floor 2 case 1 count as full, so it is never visited. The expected
        // feedback is -1 + 3 + 0.
        Store.floorList[1].caseList[1].cVO.maxCount = 0;
        StoreVisitorEntityData etyDA = Come(2);
        Props(1).caseCount = Props(2).caseCount = 0;
        EngineHost.Run(30, 0.5f);
        Assert.Equal(-1 + 3 + 0, etyDA.feedback);
        Assert.Empty(etyDA.shoppingDic);
        Assert.Empty(Store.waitToPaymentVisitorList);
        Assert.DoesNotContain("StoreCaseVisitorSlotItemUI", Screen);
    }

    [Fact]
    public void TheBuyCountComesFromTheHeatAndTheShelfLimitsIt()
    {
        TestGame.Boot();
        // Heat 100 gives a buy count of 3, which empties the case, and stock falls from 15 to 12.
        Props(2).pVO.heat = 100;
        StoreVisitorEntityData etyDA = Come(3);
        EngineHost.Run(12, 0.5f);
        Assert.Equal(3, etyDA.shoppingDic[2]);
        Assert.Equal(new[] { 0, 12 }, new[] { Props(2).caseCount, Props(2).storeCount });
        Assert.Equal(2, etyDA.feedback);
        // An auto-shelf box waits for the next delivery, not for a clerk.
        Assert.DoesNotContain(Store.GetStoreCaseBoxEtyData("1,1,0").itemUI, Store.emptyCaseBoxList);
    }
}
