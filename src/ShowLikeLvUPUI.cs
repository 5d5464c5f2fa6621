/*
 * Wraps a like level-up pop-up between two conversations. The static entry opens ConversationUI
 * first. Only when that conversation completes is this panel shown and given the level. Confirming
 * starts a second conversation, and OnComplete fires after that one is closed. Show and hide send
 * PAUSE_GAME and PLAY_GAME with this panel as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowLikeLvUPUI : BaseUI
{
    private static ShowLikeLvUPUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowLikeLvUPUI";

    private Button btn_confirm;
    private Text txt_lv;
    private Text txt_content;

    public ShowLikeLvUPUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowLikeLvUPUI(int lv)
    {
        // The panel is not opened here. Instance is read inside the callback right after ShowUI,
        // so InitUI must have set it by that point.
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 110);
        ConversationUI.OnComplete.AddListener((EventData eda2) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            // Clearing all ConversationUI listeners makes this callback one-shot. It also drops
            // any other listener registered on that dispatcher.
            ConversationUI.OnComplete.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
            Instance.RenderPanel(lv);
        });

        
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
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "ani_mask");
        txt_lv = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_lv");
        txt_content = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content");

        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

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
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // Same pattern with id 111. OnComplete fires only after the second conversation ends and
        // ConversationUI is hidden.
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 111);
        ConversationUI.OnComplete.AddListener((EventData eda2) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            ConversationUI.OnComplete.RemoveAllListener();
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
        });
    }

    private void RenderPanel(int lv)
    {
        // Written as "LV." followed by the number; for example, lv 4 gives "LV.4".
        txt_lv.text = "LV." + lv;
    }

}
