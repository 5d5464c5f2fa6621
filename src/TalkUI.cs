/*
 * A speech bubble: InitUI finds its txt_talk child once, and SetTalkString replaces the text.
 * Showing and hiding are left to the owner, such as StoreClerkEntity.
 */
using UnityEngine;
using UnityEngine.UI;

//对话气泡
public class TalkUI : BaseUI
{
    private Text txt_talk;

    public TalkUI(GameObject _assets) : base(_assets) { }

    public static TalkUI GetNewEntity()
    {
        return new TalkUI(Object.Instantiate(Resources.Load<GameObject>("UI/TalkUI")));
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_talk = GetComponentByChild<Text>("txt_talk");
    }

    public void SetTalkString(string str)
    {
        txt_talk.text = str;
    }
}
