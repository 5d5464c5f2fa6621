/*
 * A bar whose fill image is scaled on x only. SetProgress(0.5f) draws it at half width, and values
 * are not clamped, so 1.5 draws past full.
 */
using UnityEngine;
using UnityEngine.UI;

//进度条：进度条图片按0到1的进度横向缩放
public class SliderUI : BaseUI
{
    private Image img_bar;

    public SliderUI(GameObject _assets) : base(_assets) { }

    public static SliderUI GetNewEntity()
    {
        return new SliderUI(Object.Instantiate(Resources.Load<GameObject>("UI/SliderUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_bar = GetComponentByChild<Image>("img_bar");
    }

    public void SetProgress(float value)
    {
        img_bar.rectTransform.localScale = new Vector3(value, 1, 1);
    }
}
