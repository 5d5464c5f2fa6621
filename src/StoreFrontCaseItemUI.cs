/*
 * The front-of-store version of StoreCaseItemUI, bound to a StoreFrontCaseEntityData that SetData
 * links back to this UI. Refresh shows the picture only while the slot holds a case. Clicking an
 * empty slot passes this UI to the shared StoreCaseItemUI.PickCase, so the chosen case is built at
 * this front slot.
 */
using UnityEngine;
using UnityEngine.UI;

//门前的柜子
public class StoreFrontCaseItemUI : BaseUI
{
    public StoreFrontCaseEntityData sfcEtyDA;
    private Image img_case;

    public StoreFrontCaseItemUI(GameObject _assets) : base(_assets) { }

    public static StoreFrontCaseItemUI GetNewEntity()
    {
        return new StoreFrontCaseItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/StoreFrontCaseItemUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        img_case = GetComponentByChild<Image>("img_case");
        transfrom.GetComponent<Button>().onClick.AddListener(OnClickHandle);
    }

    public void SetData(StoreFrontCaseEntityData _sfcEtyDA)
    {
        sfcEtyDA = _sfcEtyDA;
        sfcEtyDA.itemUI = this;
        Refresh();
    }

    public void Refresh()
    {
        img_case.gameObject.SetActive(sfcEtyDA.HasCase());
        if (sfcEtyDA.HasCase())
            img_case.sprite = Resources.Load<Sprite>("Image/Case/" + sfcEtyDA.cVO.assets);
    }

    //加上布置进度，完成时返回true
    public bool BuildingCase(float progress)
    {
        // Progress is clamped at 1: 0.8 plus 0.3 gives 1, so IsBuilding turns false and true is
        // returned.
        sfcEtyDA.buildProgress = Mathf.Min(1, sfcEtyDA.buildProgress + progress);
        return !sfcEtyDA.IsBuilding;
    }

    //点击空位选择展柜，选中的展柜交给店员布置
    private void OnClickHandle()
    {
        if (!sfcEtyDA.HasCase())
            StoreCaseItemUI.PickCase(this);
    }
}
