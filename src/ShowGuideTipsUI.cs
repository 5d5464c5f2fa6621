/*
 * Shows a guide tip with a picture and a caption, both taken from a GuideVO, on
 * UITools.BlackScreenLayer. The confirm button closes the panel through UIManager and then fires
 * OnComplete. While open the panel sends PAUSE_GAME, and it sends PLAY_GAME when hidden, each time
 * with itself as "ui".
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowGuideTipsUI : BaseUI
{
    private static ShowGuideTipsUI Instance;

    /// <summary>
    /// 事件派发
    /// </summary>
    /// <value>The on complete.</value>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// 界面名
    /// </summary>
    public const string UIName = "ShowGuideTipsUI";

    private Button btn_confirm;
    private Text txt_desc;
    private Image img_assets;

    public ShowGuideTipsUI(GameObject _assets) : base(_assets) { }


    public static void ShowShowGuideTipsUI(GuideVO gVO)
    {
        // Opens on the black-screen layer instead of the manager's PopLayer. RenderPanel then
        // relies on Instance having been set by InitUI.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderPanel(gVO);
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
        // img_assets is read from pnl_content before pnl_content is rebound to "desc". Swapping
        // these lines would search for the image under the wrong node.
        img_assets = UIUtility.GetComponentByChild<Image>(pnl_content, "img_assets");
        pnl_content = UIUtility.GetComponentByChild<RectTransform>(pnl_content, "desc");
        txt_desc = UIUtility.GetComponentByChild<Text>(pnl_content, "txt_desc");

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
        // Hiding comes before dispatch, so OnComplete listeners run with the tip already closed.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(GuideVO gVO)
    {
        txt_desc.text = gVO.guidePicText;
        // The path is "Image/GuidePics/" plus guidePic. If no such resource exists, Resources.Load
        // returns null and the image ends up with no sprite.
        img_assets.sprite = Resources.Load<Sprite>("Image/GuidePics/" + gVO.guidePic);
    }

}
