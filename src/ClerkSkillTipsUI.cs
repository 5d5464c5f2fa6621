/*
 * Shows a skill's name and description from its preference config row.
 */
using UnityEngine;
using UnityEngine.UI;

//技能说明
public class ClerkSkillTipsUI : BaseUI
{
    private Text txt_name;
    private Text txt_desc;

    public ClerkSkillTipsUI(GameObject _assets) : base(_assets) { }

    public static ClerkSkillTipsUI GetNewEntity()
    {
        return new ClerkSkillTipsUI(Object.Instantiate(Resources.Load<GameObject>("UI/ClerkSkillTipsUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_desc = GetComponentByChild<Text>("txt_desc");
    }

    /// <summary>
    /// cpVO must not be null; the null that an empty ClerkSkillItemUI slot holds in cpVO would
    /// throw here.
    /// </summary>
    public void SetData(ClerkPreferenceVO cpVO)
    {
        txt_name.text = cpVO.name;
        txt_desc.text = cpVO.desc;
    }
}
