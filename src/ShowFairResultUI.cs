/*
 * Shows the fair sales result in a pop-up. The static entry opens the panel through UIManager and
 * then fills it from a FairStoreEntityData. RenderPanel sets the medal, one or two clerk images,
 * the sales text and three rewards. It also stores those rewards and the sales count on the
 * FairManager singleton. While open the panel sends PAUSE_GAME, and on hide it sends PLAY_GAME,
 * each carrying the panel under "ui". Pressing confirm only fires OnComplete; the panel does not
 * hide itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFairResultUI : BaseUI
{
    /// <summary>
    /// Set at the end of InitUI. The static show method calls RenderPanel on it right after
    /// UIManager.ShowUI, so it must be assigned by then.
    /// </summary>
    private static ShowFairResultUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowFairResultUI";

    private Button  btn_confirm;
    private ClerkImageUI clerk1;
    private ClerkImageUI clerk2;
    private Image icon_rank;
    private Text txt_rank;
    private Text txt_content;
    private Text txt_fame;
    private Text txt_cash;
    private Text txt_coin;

    public ShowFairResultUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowFairResultUI(FairStoreEntityData _fsDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(_fsDA);
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform container = GetComponentByChild<RectTransform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(container, "btn_confirm");
        RectTransform pnl_content = UIUtility.GetComponentByChild<RectTransform>(container, "pnl_content");

        txt_content = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content");
        RectTransform reward = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "reward");
        // rewardItem is reused for the fame, cash and coin rows in turn. Each row's text is read
        // before the variable moves on to the next row.
        RectTransform rewardItem = UIUtility.GetComponentByChild<RectTransform>(reward, "fame");
        txt_fame = UIUtility.GetComponentByChild<Text>(rewardItem, "txt_fame");
        rewardItem = UIUtility.GetComponentByChild<RectTransform>(reward, "cash");
        txt_cash = UIUtility.GetComponentByChild<Text>(rewardItem, "txt_cash");
        rewardItem = UIUtility.GetComponentByChild<RectTransform>(reward, "coin");
        txt_coin = UIUtility.GetComponentByChild<Text>(rewardItem, "txt_coin");

        RectTransform img_bg = UIUtility.GetComponentByChild<RectTransform>(container, "img_bg");

        clerk1 = new ClerkImageUI(img_bg.Find("ClerkImageUI1").gameObject);
        clerk2 = new ClerkImageUI(img_bg.Find("ClerkImageUI2").gameObject);

        RectTransform medal = UIUtility.GetComponentByChild<RectTransform>(img_bg, "MedalItemUI");
        icon_rank = UIUtility.GetComponentByChild<Image>(medal, "icon_rank");
        txt_rank = UIUtility.GetComponentByChild<Text>(medal, "txt_rank");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // Pauses the rest of the game while this panel is open; HideUI sends the matching
        // PLAY_GAME.
        EventData pauseGame = new EventData("PAUSE_GAME");
        pauseGame.SetParameter("ui", this);
        pauseGame.Send();
        pauseGame.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        EventData playGame = new EventData("PLAY_GAME");
        playGame.SetParameter("ui", this);
        playGame.Send();
        playGame.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first keeps exactly one handler on the button, even if ShowUI runs twice
        // without a HideUI in between.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // The dispatcher is only created when OnComplete is read. If nobody has read it, nothing
        // is dispatched.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(FairStoreEntityData _fsDA)
    {
        // Re-enable the medal group on every render, because an earlier render with a rank above 3
        // may have hidden it.
        txt_rank.transform.parent.gameObject.SetActive(true);
        txt_rank.text = "" + _fsDA.sellRank;
        // Only ranks 1 to 3 get a medal sprite. For example, sellRank 5 still writes "5" into
        // txt_rank but hides the whole group that holds it.
        switch (_fsDA.sellRank)
        {
            case 1:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_1");
                break;
            case 2:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_2");
                break;
            case 3:
                icon_rank.sprite = Resources.Load<Sprite>("Image/Icon/medal_3");
                break;
            default:
                txt_rank.transform.parent.gameObject.SetActive(false);
                break;
        }

        // clerkList must hold at least one entry. With exactly one entry the second clerk image is
        // hidden, and entries past the second are ignored.
        clerk1.SetData(_fsDA.clerkList[0]);

        if (_fsDA.clerkList.Count > 1)
        {
            clerk2.ShowUI();
            clerk2.SetData(_fsDA.clerkList[1]);
        }
        else
        {
            clerk2.HideUI();
        }

        txt_content.text = "我们的销量：" + _fsDA.sellCount + "\n排名：第 " + _fsDA.sellRank;

        int fame = FairFormulaUtility.FairRewardFame(_fsDA.sellRank, _fsDA.sellCount);
        int money = FairFormulaUtility.FairRewardMoney(_fsDA.sellRank, _fsDA.sellCount);
        int coin = FairFormulaUtility.FairRewardCoin(_fsDA.sellRank, _fsDA.sellCount);


        txt_fame.text = "+" + fame;
        txt_cash.text = "+" + money;
        txt_coin.text = "+" + coin;

        // The displayed rewards and the sales count, stored as turnover experience, are written to
        // FairManager, so the manager holds the same numbers the player sees.
        BaseSingle<FairManager>.GetInstance().rewardCoin = coin;
        BaseSingle<FairManager>.GetInstance().rewardFame = fame;
        BaseSingle<FairManager>.GetInstance().addTurnoverExp = _fsDA.sellCount;
        BaseSingle<FairManager>.GetInstance().rewardMoney = money;
    }

}
