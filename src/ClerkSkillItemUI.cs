/*
 * Shows one skill slot as a clickable name. setData looks the skill up in the preference config,
 * blanks the label and disables the button when the id is unknown, and keeps the found config in
 * cpVO for the listeners. A click is forwarded to the slot's own OnClick dispatcher, and SetSelect
 * only toggles a highlight object, independent of the data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill slot of a clerk. setData(-1) shows an empty slot, which can't be clicked.
/// </summary>
public class ClerkSkillItemUI : BaseUI
{
    public ClerkPreferenceVO cpVO;

    /// <summary>
    /// Each slot has its own dispatcher, unlike the static dispatchers of the single-instance
    /// panels.
    /// </summary>
    private EventDispatcher<EventData> onClickDispatcher = new EventDispatcher<EventData>();
    private Button btn;
    private Text txt_name;
    private GameObject img_select;

    public ClerkSkillItemUI(GameObject _assets) : base(_assets) { }

    public static ClerkSkillItemUI GetNewEntity()
    {
        return new ClerkSkillItemUI(Object.Instantiate(Resources.Load<GameObject>("UI/ClerkSkillItemUI")));
    }

    public EventDispatcher<EventData> OnClick
    {
        get { return onClickDispatcher; }
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = transfrom.GetComponent<Button>();
        txt_name = GetComponentByChild<Text>("txt_name");
        img_select = transfrom.Find("img_select").gameObject;
        // A disabled button does not fire onClick, so empty slots never dispatch.
        btn.onClick.AddListener(delegate { onClickDispatcher.Dispatcher(); });
    }

    public void setData(int skillId)
    {
        // GetVO returns null for ids absent from the table, which is how -1 becomes an empty slot.
        cpVO = BaseSingle<ConfigManager>.GetInstance().GetClerkPreferenceVO(skillId);
        txt_name.text = cpVO == null ? string.Empty : cpVO.name;
        btn.interactable = cpVO != null;
    }

    public void SetSelect(bool boo)
    {
        img_select.SetActive(boo);
    }
}
