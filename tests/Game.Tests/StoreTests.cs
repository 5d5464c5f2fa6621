/*
 * Runs the store simulation in the booted game and checks stock, money, clerk work and the
 * matching on-screen objects. Tests advance the engine in half-second steps and read
 * MyStoreManager lists and StorePropsInfoData counts. Clerks are found on screen by searching the
 * UI tree for a StoreClerkEntity clone whose txt_name matches. NoVisitors clears the ready visitor
 * list on every game-time change, so customers never arrive and only clerk and truck work shows.
 * The last two tests check the behaviour pools directly, and the floor-theme condition against
 * built cases.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// These properties fetch the singletons on every access, so after each Boot they refer to the
    /// new game.
    /// </summary>
    static MyStoreManager Store => BaseSingle<MyStoreManager>.GetInstance();
    static GameManager Game => BaseSingle<GameManager>.GetInstance();
    static StorePropsInfoData Props(int id) => Game.GetStorePropsInfoData(id);
    static RectTransform StoreLayer => TestGame.Root("UIRoot").Find("NormalLayer/StorefrontUI(Clone)/storeLayer") as RectTransform;
    static Transform Clerk(string name) => Find(TestGame.Root("UIRoot"), "StoreClerkEntity(Clone)", name);
    //这些测试里不来顾客
    static void NoVisitors() => Game.onGameTimeChange.AddListener(e => Store.readyVisitorList.Clear());

    /// <summary>
    /// Depth-first search that checks the node itself before its children in order, returning the
    /// first match or null. The name test comes first, so txt_name is read only on nodes with the
    /// clerk entity name.
    /// </summary>
    static Transform Find(Transform t, string node, string name)
    {
        if (t.name == node && t.GetComponentByChild<Text>("txt_name").text == name)
            return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform found = Find(t.GetChild(i), node, name);
            if (found != null)
                return found;
        }
        return null;
    }

    [Fact]
    public void AtOpeningATruckBringsTheOrderAndTheClerksUnloadAndRestock()
    {
        TestGame.Boot();
        NoVisitors();
        // For the first 29 s nothing is bought and no truck is on the street.
        EngineHost.Run(29, 0.5f);
        Assert.Equal(5000, Game.Money);
        Assert.Null(TestGame.Root("UIRoot").Find("NormalLayer/StorefrontUI(Clone)/streetLayer/TruckImageUI(Clone)"));

        EngineHost.Run(2, 0.5f);
        // The order costs 10*10 + 15*15 + 10*30 = 100 + 225 + 300 = 625 for 10 + 15 + 10 = 35
        // items, matching the tip text.
        Assert.Equal(5000 - (10 * 10 + 15 * 15 + 10 * 30), Game.Money);
        Assert.Contains("txt_tips: Text \"进货35件商品，花费<color=#ff0000> 625 </color>元!\"", EngineHost.DescribeScreen());
        Assert.True(TestGame.Shows("NormalLayer/StorefrontUI(Clone)/streetLayer/TruckImageUI(Clone)"));

        EngineHost.Run(8, 0.5f);
        Transform clerk = Clerk("小林");
        Assert.Equal("streetLayer", clerk.parent.name);
        // Eight seconds later 小林 is on the street unloading, and the progress bar is partway.
        // Stock of props 1 has not risen yet.
        Assert.InRange(clerk.Find("SliderUI(Clone)/img_bar").localScale.x, 0.01f, 0.99f);
        Assert.Equal(20, Props(1).storeCount);

        EngineHost.Run(20, 0.5f);
        Assert.Equal(new[] { 30, 30, 20 }, new[] { Props(1).storeCount, Props(2).storeCount, Props(3).storeCount });
        Assert.Equal(new[] { 10, 10, 10 }, new[] { Props(1).caseCount, Props(2).caseCount, Props(3).caseCount });
        Assert.Equal("10", StoreLayer.Find("floor2/StoreCaseItemUI(Clone)/StoreCaseBoxItemUI(Clone)/txt_count").GetComponent<Text>().text);
        // Once unloading ends the truck list is empty and its image is gone, and 小林 is back on
        // floor2 restocking.
        Assert.Empty(Store.existenceTruckList);
        Assert.Null(TestGame.Root("UIRoot").Find("NormalLayer/StorefrontUI(Clone)/streetLayer/TruckImageUI(Clone)"));
        Assert.Equal("floor2", Clerk("小林").parent.name);
        // Clerk 1 started at 100 hp and was charged 12 twice over the delivery.
        Assert.Equal(100 - 12 - 12, Game.GetClerkDic()[1].hp);
    }

    [Fact]
    public void CasesPutIntoBuildingAreBuiltByTheClerks()
    {
        TestGame.Boot();
        // Inside slot 2 of floor 1 is given case id 1 and front slot 2 case id 5. Both are marked
        // as building at once, before any clerk has worked on them.
        StoreInsideCaseEntityData slot = Store.floorList[0].caseList[2];
        StoreFrontCaseEntityData front = Store.frontCaseList[2];
        Store.BuildingCase(slot.itemUI, 1);
        Store.BuildingCase(front.itemUI, 5);
        Assert.True(slot.IsBuilding && front.IsBuilding);

        EngineHost.Run(8, 0.5f);
        Assert.True(slot.itemUI.ani_building.activeSelf);
        // The build tip appears under floor1 for the inside slot and directly under the store
        // layer for the front slot.
        Assert.NotNull(StoreLayer.Find("floor1/TipsFix(Clone)"));
        Assert.NotNull(StoreLayer.Find("TipsFix(Clone)"));
        Assert.Equal("floor1", Clerk("小林").parent.name);

        EngineHost.Run(10, 0.5f);
        Assert.False(slot.IsBuilding || front.IsBuilding);
        Assert.False(slot.itemUI.ani_building.activeSelf);
        Assert.Equal("case_01", slot.itemUI.transfrom.GetComponentByChild<Image>("img_case").sprite.name);
        // Building cost clerk 1 12 hp and clerk 2 14 hp.
        Assert.Equal(100 - 12, Game.GetClerkDic()[1].hp);
        Assert.Equal(100 - 14, Game.GetClerkDic()[2].hp);
        Assert.Empty(Store.buildingCaseList);
        Assert.Empty(Store.buildingFrontCaseList);
        Assert.Equal(2, Store.GetStoreCaseCountInFloor(1, 1));
        // Floor index -1 counts the front cases. Each floor now holds two cases of the built id.
        Assert.Equal(2, Store.GetStoreCaseCountInFloor(-1, 5));
    }

    [Fact]
    public void ATiredClerkRestsBackstageAndThenWorksAgain()
    {
        TestGame.Boot();
        ClerkData clerk = Game.GetClerkDic()[1];
        // With only 5 hp left, the restock job leaves the clerk at 0, not below, and the clerk
        // announces a rest.
        clerk.hp = 5;
        Store.emptyCaseBoxList.Add(Store.GetStoreCaseBoxEtyData("1,0,0").itemUI);
        EngineHost.Run(6, 0.5f);
        Assert.Equal(10, Props(1).caseCount);
        Assert.Equal(0, clerk.hp);
        Assert.Equal("好累，休息一下", Clerk("小林").GetComponentByChild<Text>("TalkUI(Clone)/txt_talk").text);

        EngineHost.Run(4, 0.5f);
        // Four seconds on, the clerk stands backstage at x -440, still at 0 hp. After four more
        // seconds hp is back to 100.
        Assert.Equal(-440, (Clerk("小林") as RectTransform).anchoredPosition.x);
        Assert.Equal(0, clerk.hp);

        EngineHost.Run(4, 0.5f);
        Assert.Equal(100, clerk.hp);
        Store.emptyCaseBoxList.Add(Store.GetStoreCaseBoxEtyData("1,1,0").itemUI);
        Store.emptyCaseBoxList.Add(Store.GetStoreCaseBoxEtyData("2,0,0").itemUI);
        EngineHost.Run(10, 0.5f);
        Assert.Equal(new[] { 10, 10 }, new[] { Props(2).caseCount, Props(3).caseCount });
        Assert.Equal(100 - 12, clerk.hp);
    }

    [Fact]
    public void TheOrderTakesSignedPropsOfSupplyingSuppliersAndAutoShelvesFillUpToTheStock()
    {
        TestGame.Boot();
        NoVisitors();
        // Props 1 is unsigned. Props 3's supplier is stopped by a news effect "2,<supplierID>".
        // Props 2 has 2 in stock against a purchaseCount of 6.
        Props(1).isSign = false;
        Props(2).storeCount = 2;
        Props(2).purchaseCount = 6;
        NewsVO stop = new NewsVO();
        stop.effect = "2," + Props(3).pVO.supplierID;
        BaseSingle<NewsManager>.GetInstance().currNewsList.Add(stop);

        EngineHost.Run(31, 0.5f);
        // Only props 2 is ordered, topped up from 2 to 6: 4 items at 15 cost 60.
        Assert.Equal(5000 - 4 * 15, Game.Money);
        Assert.Equal(Props(2), Assert.Single(Store.needPlaceAnOrderProps));

        EngineHost.Run(25, 0.5f);
        Assert.Equal(new[] { 20, 6, 10 }, new[] { Props(1).storeCount, Props(2).storeCount, Props(3).storeCount });
        // The auto shelf for props 2 fills itself with all 6 from the delivery, so no empty box
        // waits for a clerk.
        Assert.Equal(6, Props(2).caseCount);
        Assert.Empty(Store.emptyCaseBoxList);
        Assert.Equal("6", StoreLayer.Find("floor1").GetChild(1).GetComponentByChild<Text>("StoreCaseBoxItemUI(Clone)/txt_count").text);
    }

    [Fact]
    public void FreeClerksTakeTheCounterFirstThenTrucksThenBoxesThenCases()
    {
        TestGame.Boot();
        Store.emptyCaseBoxList.Add(Store.GetStoreCaseBoxEtyData("1,0,0").itemUI);
        // One step lets a clerk take the first box before the competing jobs are queued.
        EngineHost.Step(0.5f);
        Store.waitToPaymentVisitorList.Add(null);
        Store.arriveTruckList.Add(new StoreTruckEntityData());
        Store.emptyCaseBoxList.Add(Store.GetStoreCaseBoxEtyData("2,0,0").itemUI);
        Store.BuildingCase(Store.floorList[0].caseList[2].itemUI, 1);
        // With a payment waiting, a truck arrived, a second box and a build all pending, the free
        // counter is taken first and the truck is still waiting.
        EngineHost.Step(0.5f);
        Assert.Empty(Store.freeCounterList);
        Assert.Single(Store.arriveTruckList);

        Store.waitToPaymentVisitorList.Clear();
        // Clearing the payment queue frees the counter. The truck is handled before the second
        // box, and the build is still queued after the box is done.
        EngineHost.Run(2.5f, 0.5f);
        Assert.Single(Store.freeCounterList);
        Assert.Empty(Store.arriveTruckList);
        Assert.Single(Store.emptyCaseBoxList);

        EngineHost.Run(3, 0.5f);
        Assert.Empty(Store.emptyCaseBoxList);
        Assert.Single(Store.buildingCaseList);
    }

    [Fact]
    public void BehavioursArePooledByTheirType()
    {
        TestGame.Boot();
        // For every clerk behavior type the pool hands out an object whose type matches the
        // request.
        foreach (StoreClerkBehaviorType t in Enum.GetValues(typeof(StoreClerkBehaviorType)))
            Assert.Equal(t, BaseStoreClerkBehavior.GetBehavior(t).type);
        BaseStoreTruckBehavior come = BaseStoreTruckBehavior.GetBehavior(StoreTruckBehaviorType.come);
        Assert.IsType<STComeBehavior>(come);
        // After come is recovered, asking for leave returns an STLeaveBehavior. The next come
        // request returns the recovered instance, and the one after it returns a new object.
        BaseStoreTruckBehavior.RecoveryBehavior(come);
        Assert.IsType<STLeaveBehavior>(BaseStoreTruckBehavior.GetBehavior(StoreTruckBehaviorType.leave));
        Assert.Same(come, BaseStoreTruckBehavior.GetBehavior(StoreTruckBehaviorType.come));
        Assert.NotSame(come, BaseStoreTruckBehavior.GetBehavior(StoreTruckBehaviorType.come));
        Assert.Equal(StoreTruckBehaviorType.wait, BaseStoreTruckBehavior.GetBehavior(StoreTruckBehaviorType.wait).type);
    }

    [Fact]
    public void FloorThemesCompareTheBuiltCasesOfAFloor()
    {
        TestGame.Boot();
        FloorThemeVO vo = new FloorThemeVO();
        vo.EncodeJson(JsonMapper.ToObject("{\"id\":\"9\",\"name\":\"a\",\"assets\":\"b\",\"effText\":\"\",\"effect\":\"1,5\",\"condition\":\"1,2|2,2\"}"));
        // As booted, floor 1 meets the condition and floor 2 does not.
        Assert.True(vo.CompareCondition(Store.floorList[0]));
        Assert.False(vo.CompareCondition(Store.floorList[1]));
        StoreInsideCaseEntityData c = Store.floorList[0].caseList[1];
        // Putting case 1 into building on slot 1 makes floor 1 fail, and setting its buildProgress
        // to 1 alone does not restore it. The check passes again only once slot 2 also holds case
        // 2 with buildProgress 1.
        Store.BuildingCase(c.itemUI, 1);
        Assert.False(vo.CompareCondition(Store.floorList[0]));
        c.buildProgress = 1;
        Assert.False(vo.CompareCondition(Store.floorList[0]));
        Store.BuildingCase(Store.floorList[0].caseList[2].itemUI, 2);
        Store.floorList[0].caseList[2].buildProgress = 1;
        Assert.True(vo.CompareCondition(Store.floorList[0]));
    }
}
