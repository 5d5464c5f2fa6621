/*
 * Exercises the recruiting screens: the interview view that pages through resumes, signing a
 * candidate, sending the rest away, the recruit list item and the score-to-rank mapping.
 * Candidates are built in code by Candidate, which fixes all six abilities at 8 and addSpeed at 2,
 * so the "8" and "+2" parts of the score text come straight from there. When several resumes
 * arrive, a conversation first announces the count. FinishConversation clicks through that
 * conversation until the pop-up is gone, and only then is the view checked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RecruitTests
{
    const string View = "NormalLayer/RecruitInterviewUI(Clone)";

    [Fact]
    public void ArrivingResumesAreCountedThenShownOnePerPageWhileTheClockStops()
    {
        TestGame.Boot();
        // With two candidates the count conversation appears before the view, and the title reads
        // page 1 of 2.
        RecruitInterviewUI.ShowRecruitInterviewUI(new List<ClerkData> { Candidate("小王", 2, 4, 3, 1), Candidate("小李", 1, 1, 2) });
        Assert.Equal("今天收到了2份简历", Find("PopLayer/ConversationUI(Clone)/txt_content").text);
        FinishConversation();
        string screen = EngineHost.DescribeScreen();
        Assert.Contains("txt_title: Text \"求职简历(1/2)\"", screen);
        Assert.Contains("txt_name: Text \"<color=#00deff>小王</color>\"", screen);
        Assert.Contains("txt_edu: Text \"本科会计\"", screen);
        Assert.Contains("txt_year: Text \"2年经验\"", screen);
        // The base ability value 8 and the addSpeed 2 set by Candidate appear as two separately
        // colored parts.
        Assert.Contains("txt_score: Text \"<color=#cc00ff>8</color><color=#00ff00>+2</color>\"", screen);
        Assert.Contains("txt_rank: Text \"A\"", screen);
        Assert.Contains("txt: Text \"一共收到 2 份简历，想雇佣哪一位呢？\"", screen);
        Assert.Contains("txt_name: Text \"早起\"", screen);
        // Time is frozen while the view is open, so one engine second leaves GamePassTime
        // unchanged.
        int time = BaseSingle<GameManager>.GetInstance().GamePassTime;
        EngineHost.Run(1);
        Assert.Equal(time, BaseSingle<GameManager>.GetInstance().GamePassTime);
    }

    [Fact]
    public void OneCandidateOpensDirectlyAndSkillClicksToggleTheTip()
    {
        TestGame.Boot();
        // A single ClerkData skips the count conversation, so the view is shown at once.
        RecruitInterviewUI.ShowRecruitInterviewUI(Candidate("小王", 1, 2, 3, 21));
        Assert.True(TestGame.Shows(View));
        Assert.Equal("求职简历(1/1)", Find(View + "/panel/txt_title").text);
        // With baseLV 1 the year text takes a different form from the "2年经验" shown for baseLV 2 in
        // the first test.
        Assert.Equal("应届生", Find(View + "/panel/item/txt_year").text);
        Transform slots = TestGame.Root("UIRoot").Find(View + "/panel/skills/content");
        // skillMaxCount 3 activates slots 0 to 2 and leaves slot 3 inactive.
        Assert.True(slots.GetChild(2).gameObject.activeSelf && !slots.GetChild(3).gameObject.activeSelf);
        // Slot 1 is open but has no skill, since only one skill id was given, so it is not
        // clickable.
        Assert.False(slots.GetChild(1).GetComponent<Button>().interactable);
        Assert.Equal("烟瘾", slots.GetChild(0).GetComponentByChild<Text>("txt_name").text);
        Button skill = slots.GetChild(0).GetComponent<Button>();
        // The first click opens the skill tip under the view and marks the slot selected. A second
        // click on the same slot closes the tip and clears the mark.
        skill.onClick.Invoke();
        Assert.True(TestGame.Shows(View + "/ClerkSkillTipsUI(Clone)"));
        Assert.Equal("空闲时常溜出去抽根烟", Find(View + "/ClerkSkillTipsUI(Clone)/txt_desc").text);
        Assert.True(slots.GetChild(0).Find("img_select").gameObject.activeSelf);
        skill.onClick.Invoke();
        Assert.False(TestGame.Shows(View + "/ClerkSkillTipsUI(Clone)"));
        Assert.False(slots.GetChild(0).Find("img_select").gameObject.activeSelf);
    }

    [Fact]
    public void PagingStopsAtBothEnds()
    {
        TestGame.Boot();
        RecruitInterviewUI.ShowRecruitInterviewUI(new List<ClerkData> { Candidate("a", 1, 1, 0), Candidate("b", 1, 1, 0), Candidate("c", 1, 1, 0) });
        FinishConversation();
        Button pre = Find<Button>(View + "/btn_prePage"), next = Find<Button>(View + "/btn_nextPage");
        // On page 1 only "next" works. After one step both buttons work, and on page 3 of 3 "next"
        // is disabled.
        Assert.False(pre.interactable);
        next.onClick.Invoke();
        Assert.True(pre.interactable && next.interactable);
        next.onClick.Invoke();
        Assert.Equal("求职简历(3/3)", Find(View + "/panel/txt_title").text);
        Assert.False(next.interactable);
        pre.onClick.Invoke();
        Assert.Equal("求职简历(2/3)", Find(View + "/panel/txt_title").text);
    }

    [Fact]
    public void SigningTakesTheCoinHiresAndNeedsCoinAndAFreeSlot()
    {
        TestGame.Boot();
        GameManager gm = BaseSingle<GameManager>.GetInstance();
        // 贵 cannot be signed on the booted coin. Signing 甲 raises the clerk count from 2 to 3 and
        // leaves 20 coin.
        List<ClerkData> list = new List<ClerkData> { Candidate("贵", 3, 4, 0), Candidate("甲", 1, 2, 0), Candidate("乙", 1, 3, 0), Candidate("丙", 1, 1, 0) };
        RecruitInterviewUI.ShowRecruitInterviewUI(list);
        FinishConversation();
        Button sign = Find<Button>(View + "/btn_sign");
        Assert.False(sign.interactable);// 60 coin > 30
        Find<Button>(View + "/btn_nextPage").onClick.Invoke();
        sign.onClick.Invoke();
        // Signing opens a conversation whose speaker is the hired candidate.
        Assert.Equal("<color=#00ff00>甲</color>", Find("PopLayer/ConversationUI(Clone)/txt_name").text);
        FinishConversation();
        Assert.Equal(3, gm.GetClerkDic().Count);
        Assert.Equal(20, gm.Coin);
        Transform storeLayer = TestGame.Root("UIRoot").Find("NormalLayer/StorefrontUI(Clone)/storeLayer");
        // The hired clerk is appended as the last child of the storefront's store layer.
        Assert.Equal("甲", storeLayer.GetChild(storeLayer.childCount - 1).GetComponentByChild<Text>("txt_name").text);
        // The signed resume is removed and paging restarts at page 1 of the 3 left.
        Assert.Equal("求职简历(1/3)", Find(View + "/panel/txt_title").text);
        Find<Button>(View + "/btn_nextPage").onClick.Invoke();
        sign.onClick.Invoke();
        FinishConversation();
        Assert.Equal(4, gm.GetClerkDic().Count);
        Find<Button>(View + "/btn_nextPage").onClick.Invoke();
        // With four clerks every slot is taken, so the sign button is disabled.
        Assert.False(sign.interactable);// 4/4 clerks
        // Invoking onClick bypasses interactable, so this checks that the handler itself refuses:
        // no conversation appears.
        sign.onClick.Invoke();
        Assert.False(TestGame.Shows("PopLayer/ConversationUI(Clone)"));
    }

    [Fact]
    public void BackSendsTheOthersToThePoolOfTenWithAFarewell()
    {
        TestGame.Boot();
        // This is GameManager's live pool list, so changes made by the view show up in it
        // directly.
        List<ClerkData> pool = BaseSingle<GameManager>.GetInstance().GetOutClerkList();
        // 8 old plus 5 new makes 13. The pool is cut to 10 by dropping from the front: old0 to
        // old2 go, old3 becomes first and new4 is last.
        for (int i = 0; i < 8; i++) pool.Add(Candidate("old" + i, 1, 1, 0));
        List<ClerkData> list = new List<ClerkData>();
        for (int i = 0; i < 5; i++) list.Add(Candidate("new" + i, 1, 1, 0));
        RecruitInterviewUI.ShowRecruitInterviewUI(list);
        FinishConversation();
        Find<Button>(View + "/optionBar/btn_back").onClick.Invoke();
        Assert.False(TestGame.Shows(View));
        Assert.Equal(10, pool.Count);
        Assert.Equal("old3", pool[0].name);
        Assert.Equal("new4", pool[9].name);
        Assert.Equal("没被选上的人都走了", Find("PopLayer/ConversationUI(Clone)/txt_content").text);
    }

    [Fact]
    public void RecruitItemShowsItsCostsRedWhenUnaffordableAndReportsClicks()
    {
        TestGame.Boot();
        RecruitListItemUI item = RecruitListItemUI.GetNewEntity();
        // Money 3000 is affordable on the booted 5000, so it shows white. Coin 50 is not, so it
        // shows red.
        item.SetData(new RecruitListVO { title = "猎头推荐", time = 3, costMoney = 3000, costCoin = 50, icon = "r3" });
        Transform info = item.transfrom.Find("info");
        Assert.Equal("猎头推荐", info.Find("txt_name").GetComponent<Text>().text);
        Assert.Equal("需要 3 天", info.Find("txt_content").GetComponent<Text>().text);
        Assert.True(info.Find("txt_money").GetComponent<Text>().color == Color.white);
        Assert.True(info.Find("txt_coin").GetComponent<Text>().color == Color.red);
        // costCoin is left at 0 here, and the coin text is hidden.
        item.SetData(new RecruitListVO { title = "街头招聘", time = 1, costMoney = 500, icon = "r1" });
        Assert.False(info.Find("txt_coin").gameObject.activeSelf);
        Button btn = item.gameObject.GetComponent<Button>();
        // The button reads not interactable after SetData, yet the direct invoke still reports one
        // click and leaves it interactable.
        Assert.False(btn.interactable);
        int clicks = 0;
        item.OnClick.AddListener(e => clicks++);
        btn.onClick.Invoke();
        Assert.True(btn.interactable);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void ScoresFallIntoRankBands()
    {
        // Band samples: 9 gives S, 6 gives B, 2 gives D.
        Assert.Equal("S", ClerkFormulaUtility.ClerkScoreRank(9));
        Assert.Equal("B", ClerkFormulaUtility.ClerkScoreRank(6));
        Assert.Equal("D", ClerkFormulaUtility.ClerkScoreRank(2));
    }

    static ClerkData Candidate(string name, int lv, int edu, int slots, params int[] skills)
    {
        // slots becomes skillMaxCount, and the params skill ids are appended in the order given.
        ClerkData c = new ClerkData { name = name, headAssets = "head", baseLV = lv, eduType = edu, skillMaxCount = slots };
        c.speed = c.cashier = c.eloq = c.arrange = c.carry = c.restock = 8;
        c.addSpeed = 2;
        c.skills.AddRange(skills);
        return c;
    }

    static void FinishConversation()
    {
        // The conversation panel's root object holds the advancing Button, and it is pressed until
        // the panel stops showing, whatever the conversation's length.
        Button next = Find<Button>("PopLayer/ConversationUI(Clone)");
        while (TestGame.Shows("PopLayer/ConversationUI(Clone)")) next.onClick.Invoke();
    }

    static Text Find(string path) { return Find<Text>(path); }

    /// <summary>
    /// Throws NullReferenceException when the path does not exist, because Transform.Find returns
    /// null.
    /// </summary>
    static T Find<T>(string path) where T : Component { return TestGame.Root("UIRoot").Find(path).GetComponent<T>(); }
}
