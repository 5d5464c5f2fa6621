/*
 * Works like StoreCaseListTipsUI but without the audience icons. SetData fills only the case's
 * coloured name and description, using the two Text children found once in InitUI.
 */
using UnityEngine;
using UnityEngine.UI;

//展柜提示：没有荐品群体的展柜
public class StoreCaseListTipsUI2 : BaseUI
{
    private Text txt_name;
    private Text txt_desc;

    public StoreCaseListTipsUI2(GameObject _assets) : base(_assets) { }

    public static StoreCaseListTipsUI2 GetNewEntity()
    {
        return new StoreCaseListTipsUI2(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseListTipsUI2")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_desc = GetComponentByChild<Text>("txt_desc");
    }

    public void SetData(CaseVO cVO)
    {
        txt_name.text = cVO.ColorName;
        txt_desc.text = cVO.desc;
    }
}
