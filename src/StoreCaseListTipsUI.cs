/*
 * A tip panel for a case, showing its coloured name, its description and one icon per key of
 * cVO.audience. InitUI wraps the "audience" child in an AudienceIconUI once. SetData hands it a
 * fresh list of the keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//展柜提示：有荐品群体的展柜，列出群体图标
public class StoreCaseListTipsUI : BaseUI
{
    private Text txt_name;
    private Text txt_desc;
    private AudienceIconUI audienceUI;

    public StoreCaseListTipsUI(GameObject _assets) : base(_assets) { }

    public static StoreCaseListTipsUI GetNewEntity()
    {
        return new StoreCaseListTipsUI(Object.Instantiate(Resources.Load<GameObject>("UI/StoreCaseListTipsUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_desc = GetComponentByChild<Text>("txt_desc");
        audienceUI = new AudienceIconUI(transfrom.Find("audience").gameObject);
    }

    public void SetData(CaseVO cVO)
    {
        txt_name.text = cVO.ColorName;
        txt_desc.text = cVO.desc;
        // Only the dictionary's keys are used, in its enumeration order.
        audienceUI.SetIcons(new List<int>(cVO.audience.Keys));
    }
}
