/*
 * Builds one Image per int passed to SetIcons and parents each under this UI's transfrom,
 * replacing any icons built before. iconList records the created objects so CleanIcons can destroy
 * them. CleanUp clears and drops the list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class AudienceIconUI : BaseUI
{
    private List<Image> iconList;

    public AudienceIconUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        iconList = new List<Image>();

    }

    public void SetIcons(List<int> list)
    {
        // Old icons are destroyed first so repeated calls don't pile up images.
        CleanIcons();

        foreach(int value in list)
        {
            Image icon = new GameObject().AddComponent<Image>();
            icon.transform.SetParent(transfrom);
            // Scale is reset after reparenting so the parent's scale doesn't shrink or grow the
            // icon.
            icon.transform.localScale = Vector3.one;
            icon.sprite = GetIconSprite(value);
            icon.SetNativeSize();
            iconList.Add(icon);
        }
    }

    private Sprite GetIconSprite(int i)
    {
        string str = "";

        return Resources.Load<Sprite>(str);
    }

    private void CleanIcons()
    {
        foreach (Image img in iconList)
        {
            UnityEngine.Object.Destroy(img.gameObject);
        }

        iconList.Clear();
    }

    public override void CleanUp()
    {
        base.CleanUp();

        iconList.Clear();

        iconList = null;
    }
}
