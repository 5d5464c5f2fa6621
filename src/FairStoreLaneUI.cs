/*
 * One store's row, built from a prefab. InitUI finds the three layers that clerks and visitors are
 * parented to, and SetData links the row into the store data, where FairClerkEntity.ChangeLayer
 * reads it as assets.
 */
using UnityEngine;
using UnityEngine.UI;

//展会上一家店的一行：展台shop（放箱子），游客的货架层、店员的柜台层和柜台前的排队层
public class FairStoreLaneUI : BaseUI
{
    public RectTransform visitorShelflayer;
    public RectTransform counterlayer;
    public RectTransform visitorFrontlayer;

    public FairStoreLaneUI(GameObject _assets) : base(_assets) { }

    public static FairStoreLaneUI GetNewEntity()
    {
        return new FairStoreLaneUI(Object.Instantiate(Resources.Load<GameObject>("UI/FairStoreLaneUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        visitorShelflayer = GetComponentByChild<RectTransform>("visitorShelflayer");
        counterlayer = GetComponentByChild<RectTransform>("counterlayer");
        visitorFrontlayer = GetComponentByChild<RectTransform>("visitorFrontlayer");
    }

    public void SetData(FairStoreEntityData fsDA)
    {
        // ChangeLayer reads this link, so SetData must run before the store's clerks are placed.
        fsDA.assets = this;
        GetComponentByChild<Text>("shop/txt_name").text = fsDA.name;
    }
}
