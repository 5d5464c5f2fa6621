/*
 * Drives the store's case picker through its UI: each test boots the game with TestGame.Boot,
 * presses buttons by invoking their onClick listeners at paths under UIRoot, and asserts on texts,
 * active and interactable flags, and the store and game data. Open clicks a slot and, when the
 * conversation guide shows, clicks the guide twice to get past it, so later steps find the picker
 * at P. Items looks at the first five children of the item container and keeps the active ones, so
 * it returns one page of at most five entries. Names pairs each entry's name text with its count
 * text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CaseListTests
{
    /// <summary>
    /// The windows sit under PopLayer with the "(Clone)" suffix that Instantiate gives copies, so
    /// these paths resolve only while the window exists.
    /// </summary>
    const string P = "PopLayer/StoreCaseListUI(Clone)", Conv = "PopLayer/ConversationUI(Clone)", Info = "PopLayer/StoreCaseInfoUI(Clone)";
    static MyStoreManager Store => BaseSingle<MyStoreManager>.GetInstance();
    static GameManager Game => BaseSingle<GameManager>.GetInstance();
    static Transform UI(string path) => TestGame.Root("UIRoot").Find(path);
    static string Txt(string path) => UI(path).GetComponent<Text>().text;
    static void Click(Transform t) => t.GetComponent<Button>().onClick.Invoke();
    static void Click(string path) => Click(UI(path));
    static bool On(string path) => UI(path).gameObject.activeSelf;
    static bool Can(string path) => UI(path).GetComponent<Button>().interactable;
    /// <summary>
    /// GetChild throws when the container has fewer than five children, so every page must hold
    /// five item slots, hidden ones included.
    /// </summary>
    static Transform[] Items() => Enumerable.Range(0, 5).Select(i => UI(P + "/panel/itemCon").GetChild(i)).Where(t => t.gameObject.activeSelf).ToArray();
    static string[] Names() => Items().Select(t => t.GetComponentByChild<Text>("txt_name").text + " " + t.GetComponentByChild<Text>("txt_count").text).ToArray();

    static void Open(BaseUI slot)
    {
        Click(slot.transfrom);
        // The guide is passed only when it is showing. On a later visit the picker opens at once,
        // as the back-button test checks.
        if (TestGame.Shows(Conv)) { Click(Conv); Click(Conv); }
    }

    [Fact]
    public void AnEmptySlotOpensThePickerAfterTheGuideAndAClerkBuildsTheChosenCase()
    {
        TestGame.Boot();
        StoreInsideCaseEntityData slot = Store.floorList[0].caseList[2];
        Click(slot.itemUI.transfrom);
        Assert.Equal("这里可以挑选展柜", Txt(Conv + "/txt_content"));
        // Before the guide is passed the picker has not been created, so Find on its path gives
        // null and UI returns null.
        Assert.Null(UI(P));
        Click(Conv);
        Click(Conv);
        Assert.Equal("设备列表", Txt(P + "/panel/txt_title"));
        Assert.Equal(new[] { "<color=#00ff00>木质围栏</color> 1/2", "<color=#ffcc00>明星展柜</color> 0/2" }, Names());
        Assert.False(On(P + "/btn_nextPage"));
        Assert.Equal(new[] { true, false }, Items().Select(t => t.Find("img_select").gameObject.activeSelf));
        Assert.True(Items().All(t => t.Find("ani_new").gameObject.activeSelf) && On(P + "/btnCon/btn_type1/ani_new"));
        Assert.True(On(P + "/StoreCaseListTipsUI(Clone)"));

        Click(P + "/panel/btn_setting");
        Assert.False(TestGame.Shows(P));
        // Choosing a case starts building at once: the picker closes, the slot turns to building,
        // and the remaining count of case 1 falls to 0.
        Assert.True(slot.IsBuilding);
        Assert.Equal(0, Game.GetStoreCaseInfoDic()[1].RemainCount);

        // 门前的空位放得下开局多出的小展台
        StoreFrontCaseEntityData front = Store.frontCaseList[2];
        Click(front.itemUI.transfrom);
        Assert.False(On(P + "/btnCon/btn_type1/ani_new"));
        Click(P + "/btnCon/btn_type2");
        Click(Items()[1]);
        Click(P + "/panel/btn_setting");
        Assert.True(front.IsBuilding);
        // Only after the engine is run do both builds finish, and each slot then shows the sprite
        // of its chosen case.
        EngineHost.Run(18, 0.5f);
        Assert.False(slot.IsBuilding || front.IsBuilding);
        Assert.Equal("case_01", slot.itemUI.transfrom.GetComponentByChild<Image>("img_case").sprite.name);
        Assert.Equal("case_05", front.itemUI.transfrom.GetComponentByChild<Image>("img_case").sprite.name);
        Click(slot.itemUI.transfrom);
        // A slot that already holds a built case no longer opens the picker when clicked.
        Assert.False(TestGame.Shows(P));
    }

    [Fact]
    public void DetailHidesTheListUntilTheCaseInfoIsClosed()
    {
        TestGame.Boot();
        Open(Store.floorList[0].caseList[2].itemUI);
        Click(P + "/btnCon/btn_type2");
        Click(P + "/optionBar/btn_detail");
        Assert.False(TestGame.Shows(P));
        Assert.Equal("<color=#00deff>长条围栏</color>", Txt(Info + "/panel/txt_name"));
        Click(Info + "/btn_close");
        Assert.False(TestGame.Shows(Info));
        Assert.True(TestGame.Shows(P));
        Assert.Equal("btnTab-d", UI(P + "/btnCon/btn_type2").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BackClosesThePickerAndTheSlotStaysEmpty()
    {
        TestGame.Boot();
        StoreFrontCaseEntityData front = Store.frontCaseList[2];
        Open(front.itemUI);
        Click(P + "/optionBar/btn_back");
        Assert.False(TestGame.Shows(P));
        Click(front.itemUI.transfrom);
        Assert.False(TestGame.Shows(Conv));
        Assert.True(TestGame.Shows(P));
        Click(P + "/optionBar/btn_back");
        // Dispatching OnSelect with null after the picker is closed still leaves the front slot
        // without a case.
        StoreCaseListUI.OnSelect.Dispatcher(null);
        Assert.False(front.HasCase());
    }

    [Fact]
    public void PagesOfFiveWithTabBadgesShownUntilSeen()
    {
        TestGame.Boot();
        for (int i = 0; i < 10; i++)
            Game.GetStoreCaseInfoDic().Add(100 + i, new StoreCaseInfoData { id = 2, storeCount = 1 });
        Open(Store.floorList[0].caseList[2].itemUI);
        Assert.True(On(P + "/btnCon/btn_type2/ani_new"));
        Assert.False(On(P + "/btnCon/btn_type3/ani_new"));

        Click(P + "/btnCon/btn_type2");
        Assert.False(On(P + "/btnCon/btn_type1/ani_new"));
        // Pages of five ending with two entries mean twelve entries on tab 2 (5 + 5 + 2). From
        // page 1, two next clicks reach page 3, and the third leaves it there, as the 3/3 title
        // shows.
        Assert.Equal("设备列表(1/3)", Txt(P + "/panel/txt_title"));
        Assert.Equal(5, Items().Length);
        Assert.False(Can(P + "/btn_prePage"));
        Click(P + "/btn_nextPage");
        Click(P + "/btn_nextPage");
        Click(P + "/btn_nextPage");
        Assert.Equal("设备列表(3/3)", Txt(P + "/panel/txt_title"));
        Assert.Equal(2, Items().Length);
        Assert.True(Can(P + "/btn_prePage"));
        Assert.False(Can(P + "/btn_nextPage"));

        Click(P + "/btnCon/btn_type3");
        // An empty tab shows no page count in the title and leaves the detail button disabled.
        Assert.Empty(Items());
        Assert.Equal("设备列表", Txt(P + "/panel/txt_title"));
        Assert.False(Can(P + "/optionBar/btn_detail"));
    }

    [Fact]
    public void LocksTipsAndSelectFollowSizeFloorMaximumAndStock()
    {
        TestGame.Boot();
        StoreCaseInfoData counter = new StoreCaseInfoData { id = 6, storeCount = 2 };
        Game.GetStoreCaseInfoDic().Add(6, counter);
        Open(Store.floorList[0].caseList[2].itemUI);
        Assert.False(Items()[0].Find("img_lock").gameObject.activeSelf);
        Assert.True(Can(P + "/panel/btn_setting"));
        Click(P + "/btnCon/btn_type2");
        Assert.False(Can(P + "/panel/btn_setting"));
        Click(P + "/optionBar/btn_back");

        Open(Store.frontCaseList[2].itemUI);
        Assert.True(Items().All(t => t.Find("img_lock").gameObject.activeSelf && !t.GetComponent<Button>().interactable));
        Assert.False(Can(P + "/panel/btn_setting"));
        Click(P + "/btnCon/btn_type3");
        Assert.True(Items()[0].Find("img_lock").gameObject.activeSelf);
        Assert.False(Can(P + "/panel/btn_setting")); // 收银台已到本层上限
        Assert.True(On(P + "/StoreCaseListTipsUI2(Clone)"));
        Assert.False(On(P + "/StoreCaseListTipsUI(Clone)"));
        // The raised maximum takes effect once the list is rebuilt, which switching to tab 1 and
        // back to tab 3 does.
        counter.cVO.maxCount = 2;
        Click(P + "/btnCon/btn_type1");
        Click(P + "/btnCon/btn_type3");
        Assert.False(Items()[0].Find("img_lock").gameObject.activeSelf);
        Click(P + "/panel/btn_setting");
        Assert.Equal(6, Store.frontCaseList[2].caseID);
        Assert.Equal(0, counter.RemainCount);
    }

    [Fact]
    public void BuyCaseItemShowsTheDiscountedPriceRedWhenTooDearAndReportsClicks()
    {
        TestGame.Boot();
        BaseSingle<NewsManager>.GetInstance().currNewsList.Add(new NewsVO { effect = "1,20" });
        Game.Money = 1000;
        BuyCaseItemUI item = BuyCaseItemUI.GetNewEntity();
        int clicks = 0;
        item.OnClick.AddListener(e => clicks++);
        item.SetData(BaseSingle<ConfigManager>.GetInstance().GetCaseVO(4));
        Assert.Equal("<color=#ffcc00>明星展柜</color>", item.transfrom.GetComponentByChild<Text>("info/txt_name").text);
        Text price = item.transfrom.GetComponentByChild<Text>("info/txt_price");
        Assert.Equal("1200", price.text);
        // Red because the discounted 1200 exceeds the 1000 set as Money.
        Assert.True(price.color == Color.red);
        Click(item.transfrom);
        Assert.Equal(1, clicks);
    }

    [Fact]
    public void TheDiscountIsOneWithoutNewsAndThePriceIsCutTowardZero()
    {
        TestGame.Boot();
        BuyCaseItemUI item = BuyCaseItemUI.GetNewEntity();
        // vo is the object ConfigManager returns, so the price set here is seen by both SetData
        // calls below.
        CaseVO vo = BaseSingle<ConfigManager>.GetInstance().GetCaseVO(1);
        vo.price = 155;
        item.SetData(vo);
        Assert.Equal("155", item.transfrom.GetComponentByChild<Text>("info/txt_price").text);
        BaseSingle<NewsManager>.GetInstance().currNewsList.Add(new NewsVO { effect = "1,10" });
        item.SetData(vo);
        // With effect "1,10" the price is cut by ten percent: 155 × 0.9 = 139.5, shown as 139
        // because it is cut toward zero.
        Assert.Equal("139", item.transfrom.GetComponentByChild<Text>("info/txt_price").text);
        Assert.True(item.transfrom.GetComponentByChild<Text>("info/txt_price").color == Color.white);
    }
}
