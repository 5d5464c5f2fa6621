/*
 * Draws one case slot on a floor. The slot is bound to a StoreInsideCaseEntityData, and SetData
 * gives that data a link back to this UI. Refresh shows the case picture only while the slot holds
 * a case. Clicking an empty slot goes through PickCase, which opens the case list and passes the
 * chosen case's id and this slot to MyStoreManager.BuildingCase. BuildingCase here then adds
 * progress as the work goes on.
 */
using UnityEngine;
using UnityEngine.UI;

//楼层里的展柜
public class StoreCaseItemUI : BaseUI
{
    public StoreInsideCaseEntityData caseEtyDA;
    public GameObject ani_building;//布置中的动画
    private Image img_case;

    public StoreCaseItemUI(GameObject _assets) : base(_assets) { }

    public static StoreCaseItemUI GetNewEntity()
    {
        return new StoreCaseItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_case = GetComponentByChild<Image>("img_case");
        transfrom.GetComponent<Button>().onClick.AddListener(OnClickHandle);
        ani_building = transfrom.Find("ani_building").gameObject;
        ani_building.SetActive(false);
    }

    public void SetData(StoreInsideCaseEntityData _caseEtyDA)
    {
        caseEtyDA = _caseEtyDA;
        caseEtyDA.itemUI = this;
        Refresh();
    }

    public void Refresh()
    {
        img_case.gameObject.SetActive(caseEtyDA.HasCase());
        if (caseEtyDA.HasCase())
            img_case.sprite = Resources.Load<Sprite>("Image/Case/" + caseEtyDA.cVO.assets);
    }

    //加上布置进度，完成时返回true
    public bool BuildingCase(float progress)
    {
        // Progress is clamped at 1: 0.7 plus 0.5 gives 1, so IsBuilding turns false and true is
        // returned; an empty slot returns true at once.
        caseEtyDA.buildProgress = Mathf.Min(1, caseEtyDA.buildProgress + progress);
        return !caseEtyDA.IsBuilding;
    }

    private void OnClickHandle()
    {
        if (!caseEtyDA.HasCase())
            PickCase(this);
    }

    //空位打开展柜列表，选中的展柜交给店员布置在该位置（门前的空位也用）
    public static void PickCase(BaseUI caseUI)
    {
        StoreCaseListUI.ShowStoreCaseListUI(caseUI);
        StoreCaseListUI.OnSelect.AddListener(delegate (EventData e)
        {
            // OnSelect is static and shared, so clearing it first means one pick is handled only
            // once, and it also drops any other listener.
            StoreCaseListUI.OnSelect.RemoveAllListener();
            BaseSingle<UIManager>.GetInstance().HideUI(StoreCaseListUI.UIName);
            // The event must carry a StoreCaseInfoData under "sciDA"; only its id is passed on.
            BaseSingle<MyStoreManager>.GetInstance().BuildingCase(caseUI, e.GetParameter<StoreCaseInfoData>("sciDA").id);
        });
    }
}
