/*
 * Shows that a clerk has returned from a mission, with a clerk image created at init, two lines of
 * text and a background picked by the mission's icon. The static entry opens the panel on the pop
 * layer and renders it from the clerk data and mission config passed in. Confirm only fires
 * OnComplete; the panel does not hide itself. Show and hide send PAUSE_GAME and PLAY_GAME with
 * this panel as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowMissionSuccessUI : BaseUI
{
    private static ShowMissionSuccessUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowMissionSuccessUI";

    private Button btn_confirm;
    private ClerkImageUI clerkUI;

    private TalkUI talkUI;
    private Text txt_content1;
    private Text txt_content2;

    private Image img_bg;

    public ShowMissionSuccessUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowMissionSuccessUI(ClerkData clerkDA, ClerkMissionVO cmVO)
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
        // Creates a fresh clerk image entity and re-parents it under the "ClerkImageUI" node.
        // Zeroing the anchored position places it at that node's anchor.
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.transfrom.SetParent(container.Find("ClerkImageUI"));
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        // Only the first Animator found in the entity is removed, which leaves the image static.
        // The removal happens at the end of the frame.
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

        // The title sits inside a green rich-text tag, so this Text must allow rich text.
        txt_content1.text = clerkDA.ColorName + "从<color=#00ff00>" + cmVO.title + "</color>出差归来！";
        // The second line is also built from ColorName, so a clerk's colour formatting appears in
        // both lines.
        txt_content2.text = clerkDA.ColorName + "似乎发生了点变化……";


        // The background comes from "Image/MiniScene/Show/" plus the mission's icon. A missing
        // resource gives a null sprite.
        img_bg.sprite = Resources.Load<Sprite>("Image/MiniScene/Show/" + cmVO.icon);
    }

}
