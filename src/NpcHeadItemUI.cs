/*
 * Shows a clerk's head picture. GetNewEntity makes a copy of the UI/NpcHeadItemUI prefab, InitUI
 * finds its img_head, and SetData loads the sprite named by the clerk's headAssets from
 * Image/Clerk.
 */
using UnityEngine;
using UnityEngine.UI;

//店员头像
public class NpcHeadItemUI : BaseUI
{
    private Image img_head;

    public NpcHeadItemUI(GameObject _assets) : base(_assets) { }

    public static NpcHeadItemUI GetNewEntity()
    {
        return new NpcHeadItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/NpcHeadItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_head = GetComponentByChild<Image>("img_head");
    }

    public void SetData(ClerkData clerkDA)
    {
        img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
    }
}
