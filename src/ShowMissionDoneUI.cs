/*
 * Shows the result of a clerk's mission. It displays the clerk's image and a line built from the
 * clerk's coloured name and the mission title, which is looked up by the clerk's missionId. The
 * static entry opens the panel on the pop layer and renders it. Confirming hides ConversationUI,
 * clears its completion listeners and then fires OnComplete. Show and hide send PAUSE_GAME and
 * PLAY_GAME with this panel as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowMissionDoneUI : BaseUI
{
    private static ShowMissionDoneUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowMissionDoneUI";

    private Button btn_confirm;
    private Text txt_quest;
    private Text txt_effect;
    private ClerkImageUI clerkUI;

    private TalkUI talkUI;

    public ShowMissionDoneUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowMissionDoneUI(ClerkData clerkDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel( clerkDA);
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
        // questItem is reused for the "quest", "effect" and "item" children in turn. Each field is
        // read before the variable moves on.
        RectTransform questItem = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "quest");
        txt_quest = UIUtility.GetComponentByChild<Text>(questItem, "txt_quest");
        questItem = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "effect");
        txt_effect = UIUtility.GetComponentByChild<Text>(questItem, "txt_effect");

        questItem = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "item");
        // Transform.Find with a plain name searches only the direct children of "item". If a child
        // is missing, Find returns null and .gameObject throws.
        clerkUI = new ClerkImageUI(questItem.Find("ClerkImageUI").gameObject);
        talkUI = new TalkUI(questItem.Find("talk").gameObject);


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
        // This panel does not hide itself here. It closes ConversationUI and clears that
        // dispatcher's listeners before notifying OnComplete.
        BaseSingle<UIManager>.GetInstance().HideUI("ConversationUI");
        ConversationUI.OnComplete.RemoveAllListener();
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(ClerkData cDA)
    {
        clerkUI.SetData(cDA);
        // The mission config entry is fetched by the clerk's missionId. Its title goes between the
        // coloured name and the fixed suffix.
        ClerkMissionVO vo = BaseSingle<ConfigManager>.GetInstance().GetClerkMissionVO(cDA.missionId);
        txt_quest.text = cDA.ColorName + "进行" + vo.title + "后……";
    }

}
