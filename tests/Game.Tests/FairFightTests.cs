/*
 * Tests the fair's fights between stores. A clerk shakes and breaks a rival's display box, shouts
 * at a rival's front to take heat, or meets a defender, and the loser faints. The tests also cover
 * repair, the closing result with its rewards, and the pure battle and reward formulas. Clerk
 * reaches private fields by reflection, so renaming uiDic, clerkMgr or clerkList breaks these
 * tests. StepUntil advances time in 0.1 s steps, up to 1000 steps, until its condition holds and
 * then asserts it. OpenFairWithWang boots again each time it is called, so a test may call it
 * twice to start over.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FairFightTests
{
    static FairManager Fair => BaseSingle<FairManager>.GetInstance();
    static FairStoreEntityData Store(int i) => Fair.GetFairStoreData(i);
    static FairStoreBoxEntityData Box(string pos) => Fair.GetFairCaseBoxData(pos);
    /// <summary>
    /// Paths under UIRoot: the store UI's tips layer and the result popup's panel.
    /// </summary>
    const string Tips = "NormalLayer/FairStoreUI(Clone)/tipsLayer/";
    const string R = "PopLayer/ShowFairResultUI(Clone)/panel/";
    static string Txt(string path) => TestGame.Root("UIRoot").Find(path).GetComponent<Text>().text;

    static FairClerkEntity Clerk(string name)
    {
        BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
        // Finds the live FairStoreUI in UIManager's private dictionary and walks from there to the
        // clerk list. List.Find returns null when no clerk has that name.
        object ui = ((Dictionary<string, BaseUI>)typeof(UIManager).GetField("uiDic", f).GetValue(BaseSingle<UIManager>.GetInstance()))["FairStoreUI"];
        object mgr = typeof(FairStoreUI).GetField("clerkMgr", f).GetValue(ui);
        return ((List<FairClerkEntity>)typeof(FairClerkMgr).GetField("clerkList", f).GetValue(mgr)).Find(c => c.data.name == name);
    }

    static void StepUntil(System.Func<bool> done)
    {
        // Caps the wait at 1000 steps (100 simulated seconds), so a condition that never comes
        // true fails the test instead of hanging.
        for (int i = 0; i < 1000 && !done(); i++)
            EngineHost.Step(0.1f);
        Assert.True(done());
    }

    //我们的店不进攻、街上不来顾客：街角小店两小时后第一个进攻；小王口才不高于搬运就去破坏货箱，速度10打得过我们的店员
    static void OpenFairWithWang(int eloq, int speed)
    {
        TestGame.Boot();
        FairTests.OpenFairWithoutWalkIns();
        // Setting our store's private attackTime to int.MaxValue keeps its attack timer from ever
        // firing.
        typeof(FairExecuteMgr).GetField("attackTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Clerk("小林").storeEty.executeMgr, int.MaxValue);
        // The first clerk of store 1 is the rival that the caller tunes.
        ClerkData wang = Store(1).clerkList[0];
        wang.eloq = eloq;
        wang.speed = speed;
    }

    [Fact]
    public void OurFreeClerkShakesARivalBoxAfterAnHourAndCheersWhenItWins()
    {
        TestGame.Boot();
        List<string> tips = new List<string>();
        // Collects every ADD_STORE_TIPS text so the success message can be checked later.
        BaseSingle<EventManager>.GetInstance().AddListener("ADD_STORE_TIPS", e => tips.Add(e.GetParameter<string>("tips")));
        Fair.OpenFair();
        FairClerkEntity lin = Clerk("小林");
        StepUntil(() => TestGame.Shows(Tips + "TipsBroke2(Clone)"));
        // The first attack starts at game hour 9, and our clerk has left store 0.
        Assert.Equal(9, BaseSingle<GameManager>.GetInstance().GetCurrHour());
        Assert.NotEqual(0, lin.storeIndex);
        // Box keys take the form "storeIndex,slot".
        FairStoreBoxEntityData box = Box(lin.storeIndex + ",0");
        // A box under attack carries an Animator for the shake.
        Assert.NotNull(box.itemUI.gameObject.GetComponent<Animator>());
        StepUntil(() => tips.Contains("<color=#0000ff>捣乱成功，嘿嘿嘿！</color>"));
        // A successful sabotage leaves the rival's box inactive.
        Assert.False(box.IsActivity);
    }

    [Fact]
    public void ARivalClerkShakesAndDestroysOurBoxAndATipNamesTheAttacker()
    {
        OpenFairWithWang(0, 10);
        FairStoreBoxEntityData box = Box("0,0");
        StepUntil(() => TestGame.Shows(Tips + "TipsBroke2(Clone)"));
        // The warning tip names the attacking store in yellow before the red text.
        Assert.Equal("<color=#FFCC00>街角小店</color><color=#ff0000>正在破坏我们的货架！</color>", Txt(Tips + "TipsFairWarn(Clone)/obj/bg/txt_tips"));
        Assert.NotNull(box.itemUI.gameObject.GetComponent<Animator>());
        Assert.True(box.IsActivity);
        // Four more seconds of shaking break the box: its sprite becomes case_broken and the
        // Animator is removed.
        EngineHost.Run(4, 0.1f);
        Assert.False(box.IsActivity);
        Assert.Equal("case_broken", box.itemUI.img_case.sprite.name);
        Assert.Null(box.itemUI.gameObject.GetComponent<Animator>());
        // The warning tip is gone two seconds later.
        EngineHost.Run(2, 0.1f);
        Assert.False(TestGame.Shows(Tips + "TipsFairWarn(Clone)"));
    }

    [Fact]
    public void TheDefenderFightsBackAndTheLoserLiesDizzyForFiveSeconds()
    {
        OpenFairWithWang(0, 10);
        FairClerkEntity lin = Clerk("小林");
        StepUntil(() => TestGame.Shows(Tips + "TipsFight2(Clone)"));
        // Our clerk stays at our store, index 0, to defend.
        Assert.Equal(0, lin.storeIndex);
        StepUntil(() => TestGame.Shows(Tips + "TipsFaint(Clone)"));
        // The fainted clerk is rotated 90° on z. It is still down at 4.8 s and back upright by 5.1
        // s, and the faint tip is removed with it.
        Assert.Equal(90, lin.transform.localEulerAngles.z);
        EngineHost.Run(4.8f, 0.1f);
        Assert.Equal(90, lin.transform.localEulerAngles.z);
        EngineHost.Run(0.3f, 0.1f);
        Assert.Equal(0, lin.transform.localEulerAngles.z);
        Assert.False(TestGame.Shows(Tips + "TipsFaint(Clone)"));
    }

    [Fact]
    public void AClerkRepairsTheDestroyedBox()
    {
        OpenFairWithWang(0, 10);
        FairStoreBoxEntityData box = Box("0,0");
        // The box is first broken. Once a clerk takes the repair job, it leaves waitToFixBoxList.
        StepUntil(() => !box.isIntact);
        StepUntil(() => TestGame.Shows(Tips + "TipsFix(Clone)"));
        Assert.Empty(Store(0).waitToFixBoxList);
        Assert.False(box.IsActivity);
        // The box comes back with the intact "case" sprite, and the fix tip is removed.
        StepUntil(() => box.IsActivity);
        Assert.Equal("case", box.itemUI.img_case.sprite.name);
        Assert.False(TestGame.Shows(Tips + "TipsFix(Clone)"));
    }

    [Fact]
    public void ARivalShoutsAtOurFrontAndTakesHeatOrIsFoughtOff()
    {
        // An eloq of 4 sends the rival to shout at our front, not at a box.
        OpenFairWithWang(4, 10);
        StepUntil(() => TestGame.Shows(Tips + "TipsShout(Clone)"));
        Assert.Equal("<color=#FFCC00>街角小店</color><color=#ff0000>正在我们门口抢客人！</color>", Txt(Tips + "TipsFairWarn(Clone)/obj/bg/txt_tips"));
        Assert.Equal(new[] { 21, 21 }, new[] { Store(0).storeHeat, Store(1).storeHeat });
        StepUntil(() => Store(0).storeHeat != 21);
        // The shout moves 8 heat from our store to the rival's, from 21/21 to 13/29, and shows the
        // pop-down tip.
        Assert.Equal(new[] { 13, 29 }, new[] { Store(0).storeHeat, Store(1).storeHeat });
        Assert.True(TestGame.Shows(Tips + "TipsFairPopDOWN(Clone)"));

        // At speed 3 the rival loses the fight, faints, and both heats stay at 21.
        OpenFairWithWang(4, 3);
        StepUntil(() => TestGame.Shows(Tips + "TipsFaint(Clone)"));
        Assert.Equal(90, Clerk("小王").transform.localEulerAngles.z);
        Assert.Equal(new[] { 21, 21 }, new[] { Store(0).storeHeat, Store(1).storeHeat });
    }

    [Fact]
    public void AtClosingTheResultShowsOurRankAndConfirmAddsTheRewards()
    {
        TestGame.Boot(3); // with this seed an attack is still on at closing, and its tip must go with the fair
        GameManager game = BaseSingle<GameManager>.GetInstance();
        Fair.OpenFair();
        EngineHost.Run(290, 1);
        FairStoreEntityData our = Store(0);
        // Adding 500 sales before closing makes our store rank first.
        our.sellCount += 500;
        EngineHost.Run(11, 1);
        Assert.Equal(1, our.sellRank);
        Assert.Equal("我们的销量：" + our.sellCount + "\n排名：第 " + our.sellRank, Txt(R + "pnl_content/txt_content"));
        Assert.Equal("1", Txt(R + "img_bg/MedalItemUI/txt_rank"));
        Assert.Contains("icon_rank: Image medal_1", EngineHost.DescribeScreen());
        Assert.Contains("img_body: Image clerk_body_2", EngineHost.DescribeScreen());
        // The expected rewards come from the same formula helpers that the popup uses.
        int money = FairFormulaUtility.FairRewardMoney(our.sellRank, our.sellCount), coin = FairFormulaUtility.FairRewardCoin(our.sellRank, our.sellCount);
        Assert.Equal("+" + money, Txt(R + "pnl_content/reward/cash/txt_cash"));
        Assert.Equal("+" + coin, Txt(R + "pnl_content/reward/coin/txt_coin"));
        Assert.Equal("+" + FairFormulaUtility.FairRewardFame(our.sellRank, our.sellCount), Txt(R + "pnl_content/reward/fame/txt_fame"));
        int oldMoney = game.Money, oldCoin = game.Coin, time = game.GamePassTime;
        EngineHost.Run(1);
        // Game time doesn't move while the result popup is open.
        Assert.Equal(time, game.GamePassTime);
        TestGame.Root("UIRoot").Find(R + "btn_confirm").GetComponent<Button>().onClick.Invoke();
        // Confirm adds the money and coin, closes both UIs and lets game time run again. The store
        // and tips layers are left empty.
        Assert.Equal(new[] { oldMoney + money, oldCoin + coin }, new[] { game.Money, game.Coin });
        Assert.False(TestGame.Shows("PopLayer/ShowFairResultUI(Clone)"));
        Assert.False(TestGame.Shows("NormalLayer/FairStoreUI(Clone)"));
        EngineHost.Run(1);
        Assert.NotEqual(time, game.GamePassTime);
        Assert.Equal(0, TestGame.Root("UIRoot").Find("NormalLayer/FairStoreUI(Clone)/storeLayer").childCount);
        Assert.Equal(0, TestGame.Root("UIRoot").Find("NormalLayer/FairStoreUI(Clone)/tipsLayer").childCount);
    }

    [Fact]
    public void TheStrongerClerkWinsATieGoesToTheDefenderAndRewardsFollowTheRank()
    {
        ClerkData a = new ClerkData { speed = 3, carry = 2 }, d = new ClerkData { speed = 2, carry = 3 };
        // With these stats the fight is a tie, and the defender is returned.
        Assert.Same(d, FairFormulaUtility.FairBattle(a, d));
        a.addCarry = 1;
        // One point of addCarry tips the fight to the attacker.
        Assert.Same(a, FairFormulaUtility.FairBattle(a, d));
        // Rank 1 with 120 sales gives fame 42, money 2700 and coin 5. Rank 4 with 10 sales gives
        // 1, 100 and 0.
        Assert.Equal(new[] { 42, 2700, 5 }, new[] { FairFormulaUtility.FairRewardFame(1, 120), FairFormulaUtility.FairRewardMoney(1, 120), FairFormulaUtility.FairRewardCoin(1, 120) });
        Assert.Equal(new[] { 1, 100, 0 }, new[] { FairFormulaUtility.FairRewardFame(4, 10), FairFormulaUtility.FairRewardMoney(4, 10), FairFormulaUtility.FairRewardCoin(4, 10) });
    }

    [Fact]
    public void AClaimedBoxOrFrontIsSkipped()
    {
        OpenFairWithWang(0, 10);
        EngineHost.Run(20);
        // A box already marked destroyed is skipped, so the attacker shakes the next slot, "0,1".
        Box("0,0").isDestroy = true;
        StepUntil(() => TestGame.Shows(Tips + "TipsBroke2(Clone)"));
        Assert.NotNull(Box("0,1").itemUI.gameObject.GetComponent<Animator>());

        OpenFairWithWang(4, 10);
        EngineHost.Run(20);
        // Our front is already being robbed, so the rival stays at its own store (index 1) and no
        // shout tip appears.
        Store(0).isRobGuest = true;
        EngineHost.Run(30, 0.1f);
        Assert.Equal(1, Clerk("小王").storeIndex);
        Assert.False(TestGame.Shows(Tips + "TipsShout(Clone)"));
    }
}
