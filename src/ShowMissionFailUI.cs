/*
 * Shows that a clerk has returned from a mission. It uses a clerk image created at init and a line
 * naming the clerk and the mission title. The static entry opens the panel on the pop layer and
 * renders it from the clerk data and mission config passed in. Confirm only fires OnComplete; the
 * panel does not hide itself. Show and hide send PAUSE_GAME and PLAY_GAME with this panel as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowMissionFailUI : BaseUI
{
    private static ShowMissionFailUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowMissionFailUI";

    private Button btn_confirm;
    private ClerkImageUI clerkUI;

    private TalkUI talkUI;
    private Text txt_content1;
    private Text txt_content2;

    private Image img_bg;

    public ShowMissionFailUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowMissionFailUI(ClerkData  clerkDA, ClerkMissionVO cmVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, BaseSingle<UIManager>.GetInstance().PopLayer);
        Instance.RenderPanel(clerkDA, cmVO);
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
        img_bg = UIUtility.GetComponentByChild<Image>(container, "img_bg");
        // A new clerk image entity is created and moved under the "ClerkImageUI" node. Its
        // anchored position is zeroed so it sits exactly at that node's anchor.
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.transfrom.SetParent(container.Find("ClerkImageUI"));
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        // Removing the Animator keeps this clerk image still. GetComponentInChildren returns only
        // the first Animator found, and Destroy takes effect at the end of the frame.
        GameObject.Destroy(clerkUI.gameObject.GetComponentInChildren<Animator>());
        talkUI = new TalkUI(container.Find("popTalk").gameObject);

        RectTransform pnl_content = UIUtility.GetComponentByChild<RectTransform>(container, "pnl_content");
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "ani_mask");
        txt_content1 = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_content1");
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
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(ClerkData clerkDA, ClerkMissionVO cmVO)
    {
        clerkUI.SetData(clerkDA);

        // The mission title is wrapped in a green rich-text colour tag. The Text needs rich text
        // enabled for the tag to render as colour instead of literal text.
        txt_content1.text = clerkDA.ColorName + "从<color=#00ff00>" + cmVO.title + "</color>出差归来！";
    }

}
