/*
 * Shows an announcement panel with one confirm button; a click hides the panel through UIManager
 * and then opens a fixed web page. Other code listens through the static OnHide dispatcher, which
 * is created on first read and shared by every instance. Each hide dispatches it once with null
 * and then calls RemoveAllListener on it, so listeners have to subscribe again before each
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnouncementUI : BaseUI
{
    private static EventDispatcher<EventData> onHideDispatcher;

    public const string UIName = "AnnouncementUI";
    public Button btn_confirm;

    public AnnouncementUI(GameObject _assets) : base(_assets)
    {

    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");

        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        // The null check keeps a hide from creating the dispatcher when nothing has ever read
        // OnHide.
        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Removing first means a second ShowUI without a hide in between doesn't attach the click
        // handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    //点击确认，关闭公告
    private void OnBtnConfirmClickHandle()
    {
        // Hiding by UIName runs HideUI, so OnHide listeners fire before the URL opens.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        Application.OpenURL("https://www.taptap.com/app/72477");
    }
}
