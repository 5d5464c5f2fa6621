/*
 * Drives the game's pop-up panels in a freshly booted game and checks what they display, when
 * their completion and hide events fire, and whether game time is frozen while they are open. Each
 * panel is opened through its static Show method. Texts are then read by hierarchy path under
 * UIRoot, and buttons are pressed by invoking their onClick listeners directly. ClockRuns is the
 * shared probe for the pause rule. Finish dismisses any conversation a panel opens before the next
 * assertion runs.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Paths are relative to UIRoot, so they begin with a layer name such as "PopLayer/".
    /// Transform.Find returns null for a missing path, and the Assert.Null check on the like-level
    /// panel relies on that.
    /// </summary>
    static Transform UI(string path) { return TestGame.Root("UIRoot").Find(path); }
    static string Txt(string path) { return UI(path).GetComponent<Text>().text; }
    /// <summary>
    /// Invoking the UnityEvent bypasses the Button's interactable flag, so a click lands even on a
    /// disabled button.
    /// </summary>
    static void Click(string path) { UI(path).GetComponent<Button>().onClick.Invoke(); }
    /// <summary>
    /// Presses the conversation panel's root button twice. Every conversation these tests open is
    /// expected to be gone after those two presses.
    /// </summary>
    static void Finish() { Click(Conv); Click(Conv); }
    const string Conv = "PopLayer/ConversationUI(Clone)";

    /// <summary>
    /// Samples GamePassTime, runs the engine for half a second and reports whether the value moved.
    /// False means something is holding game time. The half second also advances any animation of
    /// the panel under test.
    /// </summary>
    static bool ClockRuns()
    {
        int time = BaseSingle<GameManager>.GetInstance().GamePassTime;
        EngineHost.Run(0.5f);
        return BaseSingle<GameManager>.GetInstance().GamePassTime != time;
    }

    [Fact]
    public void LevelUpPanelsShowTheLevelAndCompleteAfterTheirConversations()
    {
        TestGame.Boot();
        string F = "PopLayer/ShowFameLvUPUI(Clone)/panel/", L = "PopLayer/ShowLikeLvUPUI(Clone)/panel/";
        int done = 0;
        ShowFameLvUPUI.OnComplete.AddListener(e => done++);
        ShowFameLvUPUI.ShowShowFameLvUPUI(2);
        Assert.Equal("LV.2", Txt(F + "pnl_content/ani_mask/txt_lv"));
        Assert.Equal("每层人气 + 10", Txt(F + "pnl_content/ani_mask/txt_content2"));
        Assert.False(ClockRuns());
        // Confirming opens a conversation, and the single completion is counted only after that
        // conversation is finished.
        Click(F + "btn_confirm");
        Assert.Equal("店铺名气变大了", Txt(Conv + "/txt_content"));
        Finish();
        Assert.Equal(1, done);

        // The done counter carries over from the fame panel, so the total expected after this
        // panel is 2.
        ShowLikeLvUPUI.OnComplete.AddListener(e => done++);
        ShowLikeLvUPUI.ShowShowLikeLvUPUI(3);
        // The order is reversed here: the conversation comes first, and the panel itself appears
        // only once that conversation is finished.
        Assert.Null(UI("PopLayer/ShowLikeLvUPUI(Clone)"));
        Assert.Equal("店员好像更喜欢这里了", Txt(Conv + "/txt_content"));
        Finish();
        Assert.Equal("LV.3", Txt(L + "pnl_content/ani_mask/txt_lv"));
        Click(L + "btn_confirm");
        Assert.Equal("大家干劲更足了", Txt(Conv + "/txt_content"));
        Finish();
        Assert.Equal(2, done);
    }

    [Fact]
    public void GuideAnnouncementAndNewFloorHideThemselvesThenNotify()
    {
        TestGame.Boot();
        GuideVO guide = new GuideVO();
        // Element 1 of the Guide config array is decoded into the GuideVO. The description and
        // image asserted below come from that entry.
        guide.EncodeJson(JsonMapper.ToObject(Resources.Load<TextAsset>("Config/Guide").text)[1]);
        bool clockRan = false;
        // ClockRuns runs inside the completion handler, so clockRan records whether time already
        // moves at the moment OnComplete fires.
        ShowGuideTipsUI.OnComplete.AddListener(e => clockRan = ClockRuns());
        ShowGuideTipsUI.ShowShowGuideTipsUI(guide);
        Assert.Contains("txt_desc: Text \"建造展柜\"", EngineHost.DescribeScreen());
        Assert.Contains("img_assets: Image guide_02", EngineHost.DescribeScreen());
        Assert.False(ClockRuns());
        Click("BlackScreenLayer/ShowGuideTipsUI(Clone)/panel/btn_confirm");
        Assert.True(clockRan);

        int urlsAtHide = -1;
        // Captures how many URLs had been opened when OnHide fired. The expected 0, followed by
        // exactly one URL after confirming, shows the panel hides before it opens its link.
        AnnouncementUI.OnHide.AddListener(e => urlsAtHide = EngineHost.OpenedURLs.Count);
        BaseSingle<UIManager>.GetInstance().ShowUI(AnnouncementUI.UIName);
        Click("NormalLayer/AnnouncementUI(Clone)/panel/btn_confirm");
        Assert.Equal(0, urlsAtHide);
        Assert.Single(EngineHost.OpenedURLs);

        int hidden = 0;
        ShowNewFloorTipsUI.OnHide.AddListener(e => hidden++);
        ShowNewFloorTipsUI.ShowShowNewFloorTipsUI();
        Transform floor = UI("BlackScreenLayer/ShowNewFloorTipsUI(Clone)");
        // The floor-tips panel gains children over time: one child until about 3.4 s, a second by
        // 3.6 s, then three or four after another 3 s.
        EngineHost.Run(3.4f);
        Assert.Equal(1, floor.childCount);
        EngineHost.Run(0.2f);
        Assert.Equal(2, floor.childCount);
        EngineHost.Run(3);
        Assert.InRange(floor.childCount, 3, 4);
        Click("BlackScreenLayer/ShowNewFloorTipsUI(Clone)/btn");
        Assert.False(TestGame.Shows("BlackScreenLayer/ShowNewFloorTipsUI(Clone)"));
        Assert.True(ClockRuns());
        // After the click the panel is hidden and time moves again. A further 1.1 s later the
        // extra children are gone, and OnHide has fired exactly once.
        EngineHost.Run(1.1f);
        Assert.Equal(1, floor.childCount);
        Assert.Equal(1, hidden);
    }

    [Fact]
    public void MissionPanelsShowTheClerkAndTheMission()
    {
        TestGame.Boot();
        ClerkData clerk = BaseSingle<GameManager>.GetInstance().GetClerkDic()[1];
        // missionId is set before the done panel opens, and the quest text expected below follows
        // from mission 2.
        clerk.missionId = 2;
        string D = "PopLayer/ShowMissionDoneUI(Clone)/panel/";
        int done = 0;
        ShowMissionDoneUI.OnComplete.AddListener(e => done++);
        ShowMissionDoneUI.ShowShowMissionDoneUI(clerk);
        Assert.Equal(clerk.ColorName + "进行收银课程后……", Txt(D + "pnl_content/quest/txt_quest"));
        Assert.Equal("clerk_body_1", UI(D + "pnl_content/item/ClerkImageUI/anima/img_body").GetComponent<Image>().sprite.name);
        Click(D + "btn_confirm");
        Assert.Equal(1, done);

        // This completion handler hides the panel itself, which is why the panel is expected to be
        // gone right after confirm.
        ShowMissionSuccessUI.OnComplete.AddListener(e => BaseSingle<UIManager>.GetInstance().HideUI(ShowMissionSuccessUI.UIName));
        ShowMissionSuccessUI.ShowShowMissionSuccessUI(clerk, BaseSingle<ConfigManager>.GetInstance().GetClerkMissionVO(3));
        EngineHost.Step(0.01f);
        string S = "PopLayer/ShowMissionSuccessUI(Clone)/panel/";
        Assert.Equal(clerk.ColorName + "从<color=#00ff00>体能训练</color>出差归来！", Txt(S + "pnl_content/ani_mask/txt_content1"));
        Assert.Equal("mission_03", UI(S + "img_bg").GetComponent<Image>().sprite.name);
        Assert.Equal("clerk_head_1", UI(S + "ClerkImageUI/ClerkImageUI(Clone)/anima/img_head").GetComponent<Image>().sprite.name);
        // The clerk image cloned under ClerkImageUI carries no Animator anywhere in its children.
        Assert.Null(UI(S + "ClerkImageUI").GetComponentInChildren<Animator>());
        Click(S + "btn_confirm");
        Assert.False(TestGame.Shows("PopLayer/ShowMissionSuccessUI(Clone)"));
    }

    [Fact]
    public void TheClockWaitsForEveryShownPanelAndResumesAfterTheLastHides()
    {
        TestGame.Boot();
        ClerkData clerk = new ClerkData();
        ClerkMissionVO mission = BaseSingle<ConfigManager>.GetInstance().GetClerkMissionVO(1);
        UIManager ui = BaseSingle<UIManager>.GetInstance();
        // The fail panel is shown twice under one UIName. A single HideUI for that name is enough,
        // but time stays stopped until the success panel is hidden too.
        ShowMissionFailUI.ShowShowMissionFailUI(clerk, mission);
        ShowMissionFailUI.ShowShowMissionFailUI(clerk, mission);
        ShowMissionSuccessUI.ShowShowMissionSuccessUI(clerk, mission);
        Assert.False(ClockRuns());
        ui.HideUI(ShowMissionFailUI.UIName);
        Assert.False(ClockRuns());
        ui.HideUI(ShowMissionSuccessUI.UIName);
        Assert.True(ClockRuns());
    }
}
