/*
 * Wraps a freshly instantiated clerk-figure prefab and fills its body and head images with sprites
 * loaded from Resources by the clerk's asset names.
 */
using UnityEngine;
using UnityEngine.UI;

//店员形象，身体和头在动画节点下
public class ClerkImageUI : BaseUI
{
    private Image img_body;
    private Image img_head;

    public ClerkImageUI(GameObject _assets) : base(_assets) { }

    public static ClerkImageUI GetNewEntity()
    {
        // Every call instantiates a new copy of the prefab; nothing here pools or reuses them.
        return new ClerkImageUI(Object.Instantiate(Resources.Load<GameObject>("UI/ClerkImageUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_body = GetComponentByChild<Image>("anima/img_body");
        img_head = GetComponentByChild<Image>("anima/img_head");
    }

    public void SetData(ClerkData clerkDA)
    {
        img_body.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.bodyAssets);
        // Resources.Load returns null when no sprite exists at that path, which leaves the image
        // without a sprite.
        img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
    }
}
