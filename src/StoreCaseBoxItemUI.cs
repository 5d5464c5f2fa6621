/*
 * Draws one box and links itself to its data. SetData sets boxEtyDA.itemUI to this item, so
 * SCShelvesBehavior can refresh it. SubProps runs when a visitor takes items and queues the box
 * for a clerk to restock.
 */
using UnityEngine;
using UnityEngine.UI;

//展柜里的道具箱：道具图标和上架数量
public class StoreCaseBoxItemUI : BaseUI
{
    public StoreCaseBoxEntityData boxEtyDA;
    private Image img_props;
    private Text txt_count;

    public StoreCaseBoxItemUI(GameObject _assets) : base(_assets) { }

    public static StoreCaseBoxItemUI GetNewEntity()
    {
        return new StoreCaseBoxItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseBoxItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_props = GetComponentByChild<Image>("img_props");
        txt_count = GetComponentByChild<Text>("txt_count");
    }

    public void SetData(StoreCaseBoxEntityData _boxEtyDA)
    {
        boxEtyDA = _boxEtyDA;
        boxEtyDA.itemUI = this;
        img_props.sprite = Resources.Load<Sprite>("Image/Props/" + boxEtyDA.spiDA.pVO.icon);
        Refresh();
    }

    //顾客拿走count个：上架数和库存都减少，库存里还有就等店员补货（自动上架的箱子到货时才补）
    public void SubProps(int count)
    {
        boxEtyDA.spiDA.caseCount -= count;
        // storeCount counts shelved items too, so a sale lowers both numbers.
        boxEtyDA.spiDA.storeCount -= count;
        Refresh();
        MyStoreManager msm = BaseSingle<MyStoreManager>.GetInstance();
        // Skipped when a clerk is already coming, the box is already queued, or nothing is left to
        // shelve.
        if (boxEtyDA.shelfFDA.SCType != StoreCaseFunctionType.autoShelf && boxEtyDA.HasStock() && !boxEtyDA.isClerkCatch && !msm.emptyCaseBoxList.Contains(this))
            msm.emptyCaseBoxList.Add(this);
    }

    public void Refresh()
    {
        txt_count.text = boxEtyDA.spiDA.caseCount.ToString();
    }
}
