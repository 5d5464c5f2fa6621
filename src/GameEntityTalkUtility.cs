/*
 * Picks one line at random from a fixed set and shows it through the given entity's ShowTalk.
 * Clerks share one set for starting work and another for finishing. Each visitor situation passes
 * its own two lines to VisitorTalk.
 */
using UnityEngine;

//店里人物说的话，随机一句
public static class GameEntityTalkUtility
{
    /// <summary>
    /// These read-only arrays are shared by every call.
    /// </summary>
    static readonly string[] clerkWorkTalks = { "开工啦!", "交给我吧!", "嘿咻嘿咻!" };
    static readonly string[] clerkCompleteTalks = { "搞定!", "完成了!", "又干完一件!" };

    public static void ShowClerk_Shelf_Carry_Building_Talk(StoreClerkEntity clerkEty)
    {
        // Random.Range with ints excludes the maximum, so the index runs from 0 to Length - 1 and
        // every line can be chosen.
        clerkEty.ShowTalk(clerkWorkTalks[Random.Range(0, clerkWorkTalks.Length)]);
    }

    public static void ShowClerk_Shelf_Building_Complete_Talk(StoreClerkEntity clerkEty)
    {
        clerkEty.ShowTalk(clerkCompleteTalks[Random.Range(0, clerkCompleteTalks.Length)]);
    }

    public static void ShowVisitor_VisitCase6_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "拜一拜，财运来!", "今天手气真好!");
    }

    public static void ShowVisitor_VisitCase8_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "哇，中奖了!", "真幸运!");
    }

    public static void ShowVisitor_Walk_Shopping_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "去那边看看", "好像有我要的东西");
    }

    public static void ShowVisitor_Shopping_AddFame_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "这正是我想要的!", "太喜欢了!");
    }

    public static void ShowVisitor_Shopping_NoFame_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "就买这个吧", "还行吧");
    }

    public static void ShowVisitor_NoProps_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "怎么没货了?", "不够买啊");
    }

    public static void ShowVisitor_Payment_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "下次再来!", "买到好东西了");
    }

    public static void ShowVisitor_Wait_Payment_Talk(StoreVisitorEntity visitorEty)
    {
        VisitorTalk(visitorEty, "怎么还不结账?", "等太久了!");
    }

    private static void VisitorTalk(StoreVisitorEntity visitorEty, params string[] talks)
    {
        // Each visitor method passes two lines, so each line has an even chance.
        visitorEty.ShowTalk(talks[Random.Range(0, talks.Length)]);
    }
}
