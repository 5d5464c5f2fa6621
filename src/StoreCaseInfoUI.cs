/*
 * Shows one case's picture, coloured name, level and description in a pop-up. ShowCaseInfoUI opens
 * the UI on the pop layer through UIManager and then writes through the static Instance that
 * InitUI records, so the UI must have been initialised by then. Closing dispatches OnHide once and
 * then drops all of its listeners, so callers must subscribe again each time the pop-up is shown.
 */
using UnityEngine;
using UnityEngine.UI;

//展柜详情界面
public class StoreCaseInfoUI : BaseUI
{
    static StoreCaseInfoUI Instance;

    public const string UIName = "StoreCaseInfoUI";

    static EventDispatcher<EventData> onHideDispatcher;

    Button btn_close;
    Image img_case;
    Text txt_name;
    Text txt_level;
    Text txt_desc;

    public StoreCaseInfoUI(GameObject _assets) : base(_assets) { }

    public static void ShowCaseInfoUI(CaseVO cVO)
    {
        UIManager uiManager = BaseSingle<UIManager>.GetInstance();
        uiManager.ShowUI(UIName, uiManager.PopLayer);
        Instance.img_case.sprite = Resources.Load<Sprite>("Image/Case/" + cVO.assets);
        Instance.txt_name.text = cVO.ColorName;
        Instance.txt_level.text = cVO.LevelName;
        Instance.txt_desc.text = cVO.desc;
    }

    //关闭事件，派发一次后清空
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
                onHideDispatcher = new EventDispatcher<EventData>();
            return onHideDispatcher;
        }
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn_close = GetComponentByChild<Button>("btn_close");
        img_case = GetComponentByChild<Image>("panel/img_case");
        txt_name = GetComponentByChild<Text>("panel/txt_name");
        txt_level = GetComponentByChild<Text>("panel/txt_level");
        txt_desc = GetComponentByChild<Text>("panel/txt_desc");
        btn_close.onClick.AddListener(delegate { BaseSingle<UIManager>.GetInstance().HideUI(UIName); });
        Instance = this;
    }

    public override void HideUI()
    {
        base.HideUI();
        // Dispatching before clearing lets the current listeners run exactly once; the event
        // carries no data.
        OnHide.Dispatcher(null);
        OnHide.RemoveAllListener();
    }
}
