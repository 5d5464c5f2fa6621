using System.Collections.Generic;

/// <summary>
/// The guide's novice conversations, each shown once.
/// </summary>
public class NoviceManager
{
    public ClerkData noviceNpcDA;//新手引导人物
    private HashSet<int> shownConvSet = new HashSet<int>();

    public NoviceManager()
    {
        noviceNpcDA = new ClerkData();
        noviceNpcDA.name = "向导";
        noviceNpcDA.headAssets = "npc_guide";
    }

    /// <summary>
    /// Shows conversation convId unless it was shown before, and says whether it did. The
    /// conversation closes when it completes.
    /// </summary>
    public bool ShowNoviceConv(int convId)
    {
        if (!shownConvSet.Add(convId))
        {
            return false;
        }
        ConversationUI.ShowConversationUI(noviceNpcDA, convId);
        ConversationUI.OnComplete.AddListener(delegate (EventData e)
        {
            BaseSingle<UIManager>.GetInstance().HideUI(ConversationUI.UIName);
            ConversationUI.OnComplete.RemoveAllListener();
        });
        return true;
    }
}
