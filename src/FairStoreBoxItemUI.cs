/*
 * Shows one box on a store's stand and keeps it in step with its data. SetData must run first: it
 * links the data back to this UI and looks up the store's FairPropsInfoData. OpenBox, SubProps and
 * Refresh all use that lookup.
 */
using UnityEngine;
using UnityEngine.UI;

//展台上的道具箱：开箱前显示箱子box，开箱后显示道具和剩余数量
public class FairStoreBoxItemUI : BaseUI
{
    public GameObject box;
    public Image img_case;
    private Image img_props;
    private Text txt_count;
    private FairStoreBoxEntityData fsbDA;
    private FairPropsInfoData fpiDA;

    public FairStoreBoxItemUI(GameObject _assets) : base(_assets) { }

    public static FairStoreBoxItemUI GetNewEntity()
    {
        return new FairStoreBoxItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/FairStoreBoxItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        box = transfrom.Find("box").gameObject;
        img_case = GetComponentByChild<Image>("img_case");
        img_props = GetComponentByChild<Image>("img_props");
        txt_count = GetComponentByChild<Text>("txt_count");
    }

    public void SetData(FairStoreBoxEntityData _fsbDA)
    {
        fsbDA = _fsbDA;
        // This back link is what lets FairExecuteMgr swap in the broken case sprite when a box is
        // destroyed.
        fsbDA.itemUI = this;
        fpiDA = BaseSingle<FairManager>.GetInstance().GetFairStoreData(fsbDA.storeIndex).GetFairPropsInfoData(fsbDA.propsID);
        img_props.sprite = Resources.Load<Sprite>("Image/Props/" + fpiDA.pVO.icon);
        img_case.sprite = Resources.Load<Sprite>("Image/Fair/case");
        Refresh();
    }

    //打开箱子，道具可以买了
    public void OpenBox()
    {
        fsbDA.IsInBox = false;
        Refresh();
    }

    //换回可以使用的货箱图片
    public void FixBox()
    {
        img_case.sprite = Resources.Load<Sprite>("Image/Fair/case");
        Refresh();
    }

    //游客拿走count个
    public void SubProps(int count)
    {
        // The count lives on the shared FairPropsInfoData, so CheckFairCrowdBuyProps sees the new
        // stock at once.
        fpiDA.storeCount -= count;
        Refresh();
    }

    private void Refresh()
    {
        // A closed box shows the box art and hides the props icon; an open box shows the reverse.
        box.SetActive(fsbDA.IsInBox);
        img_props.gameObject.SetActive(!fsbDA.IsInBox);
        txt_count.text = fpiDA.storeCount.ToString();
    }
}
