/*
 * Shows a fame level-up pop-up with the new level and the effect taken from the fame level config.
 * Confirming plays a follow-up conversation. OnComplete fires only after that conversation has
 * finished and ConversationUI has been hidden. Show and hide send PAUSE_GAME and PLAY_GAME with
 * this panel as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowFameLvUPUI : BaseUI
{
    private static ShowFameLvUPUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowFameLvUPUI";

    private Button btn_confirm;
    private Text txt_lv;
    private Text txt_content2;

    public ShowFameLvUPUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowFameLvUPUI(int lv)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        // RenderPanel runs right after ShowUI, so Instance must already have been set by InitUI.
        Instance.RenderPanel(lv);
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
        // pnl_content is rebound to its "ani_mask" child, so both texts are looked up under that
        // mask rather than under pnl_content itself.
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "ani_mask");
        txt_lv = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_lv");
        txt_content2 = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content2");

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
        // The id 106 is passed as is to ConversationUI. This panel stays open while the
        // conversation plays.
        ConversationUI.ShowConversationUI(BaseSingle<NoviceManager>.GetInstance().noviceNpcDA, 106);
        ConversationUI.OnComplete.AddListener((EventData eda2) =>
        {
            BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
            // RemoveAllListener clears every ConversationUI completion listener, not only this
            // lambda, so the callback runs once and a later conversation cannot fire OnComplete
            // again.
            ConversationUI.OnComplete.RemoveAllListener();
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
        });
       
    }

    private void RenderPanel(int lv)
    {
        txt_lv.text = "LV." + lv;
        // Looks up the fame-type level entry for lv and shows its effect value after the fixed
        // label.
        GameLevelVO vo = BaseSingle<ConfigManager>.GetInstance().GetGameLevelVO(GameLevelType.fame, lv);
        txt_content2.text = "每层人气 + " + vo.effect;
    }

}
