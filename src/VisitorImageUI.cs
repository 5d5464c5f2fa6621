/*
 * Wraps a visitor's look: InitUI finds the icon and hides the basket child, and SetImage loads the
 * named sprite from Image/Npc. img_icon is public, so callers can also change it directly.
 */
using UnityEngine;
using UnityEngine.UI;

//顾客的形象，结账后才拿着购物篮img_backet
public class VisitorImageUI : BaseUI
{
    public Image img_icon;

    public VisitorImageUI(GameObject _assets) : base(_assets) { }

    public static VisitorImageUI GetNewEntity()
    {
        return new VisitorImageUI(Object.Instantiate(Resources.Load<GameObject>("UI/VisitorImageUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_icon = GetComponentByChild<Image>("img_icon");
        transfrom.Find("img_backet").gameObject.SetActive(false);
    }

    public void SetImage(string icon)
    {
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + icon);
    }
}
