/*
 * Shows a speaker's head, coloured name and a list of lines in a single pop-layer panel. The
 * static entry points show the panel, then load the speaker and lines into Instance and reset the
 * index, so a new call always restarts from the first line. Instance is assigned only in InitUI,
 * which these calls rely on ShowUI having run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A speaker's lines, one at a time: a click shows the next line, and after the last one
/// OnComplete is dispatched. Its listeners close the panel.
/// </summary>
public class ConversationUI : BaseUI
{
    public const string UIName = "ConversationUI";
    private static ConversationUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;

    private Button btn;
    private Image img_head;
    private Text txt_name;
    private Text txt_content;
    private List<string> contentList;
    private int index;

    public ConversationUI(GameObject _assets) : base(_assets) { }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    //显示配置中的一段对话
    public static void ShowConversationUI(ClerkData npcDA, int convId)
    {
        // An unknown convId makes GetConvContentVO return null, and this line then throws
        // NullReferenceException.
        ShowConversationUI(npcDA, BaseSingle<ConfigManager>.GetInstance().GetConvContentVO(convId).GetRandomConvContent());
    }

    public static void ShowConversationUI(ClerkData npcDA, List<string> contentList)
    {
        UIManager uiManager = BaseSingle<UIManager>.GetInstance();
        uiManager.ShowUI(UIName, uiManager.PopLayer);
        Instance.img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + npcDA.headAssets);
        Instance.txt_name.text = npcDA.ColorName;
        Instance.contentList = contentList;
        Instance.index = 0;
        // The list must hold at least one line; an empty list throws here.
        Instance.txt_content.text = contentList[0];
    }

    protected override void InitUI()
    {
        base.InitUI();
        // Only one panel is expected, and the latest InitUI wins Instance.
        Instance = this;
        btn = transfrom.GetComponent<Button>();
        img_head = GetComponentByChild<Image>("img_head");
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_content = GetComponentByChild<Text>("txt_content");
        // The whole panel is the button, so a click anywhere advances the text.
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    //点击显示下一句，最后一句后完成
    private void OnBtnClickHandle()
    {
        // With three lines, the first two clicks show lines two and three, and the third click
        // reaches index 3, which equals Count and dispatches completion.
        index++;
        if (index < contentList.Count)
        {
            txt_content.text = contentList[index];
        }
        else
        {
            OnComplete.Dispatcher();
        }
    }
}
