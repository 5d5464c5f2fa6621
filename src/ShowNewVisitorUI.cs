/*
 * Shows a visitor kind's name and icon in a popup. ShowShowNewVisitorUI asks UIManager to show the
 * panel first, which must run InitUI and set the static Instance before the text and sprite are
 * written. The close button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

//第一次来店的顾客群体介绍
public class ShowNewVisitorUI : BaseUI
{
    private static ShowNewVisitorUI Instance;

    private Text txt_name;
    private Image img_icon;

    public ShowNewVisitorUI(GameObject _assets) : base(_assets) { }

    public static void ShowShowNewVisitorUI(VisitorVO vVO)
    {
        UIManager uiMgr = BaseSingle<UIManager>.GetInstance();
        uiMgr.ShowUI("ShowNewVisitorUI", uiMgr.PopLayer);
        Instance.txt_name.text = "新顾客光临：" + vVO.name;
        Instance.img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);
    }

    protected override void InitUI()
    {
        base.InitUI();
        Instance = this;
        txt_name = GetComponentByChild<Text>("txt_name");
        img_icon = GetComponentByChild<Image>("img_icon");
        GetComponentByChild<Button>("btn_close").onClick.AddListener(HideUI);
    }
}
