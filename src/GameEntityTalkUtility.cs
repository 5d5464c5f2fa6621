using UnityEngine;

//店里人物说的话，随机一句
public static class GameEntityTalkUtility
{
    static readonly string[] clerkWorkTalks = { "开工啦!", "交给我吧!", "嘿咻嘿咻!" };
    static readonly string[] clerkCompleteTalks = { "搞定!", "完成了!", "又干完一件!" };

    public static void ShowClerk_Shelf_Carry_Building_Talk(StoreClerkEntity clerkEty)
    {
        clerkEty.ShowTalk(clerkWorkTalks[Random.Range(0, clerkWorkTalks.Length)]);
    }

    public static void ShowClerk_Shelf_Building_Complete_Talk(StoreClerkEntity clerkEty)
    {
        clerkEty.ShowTalk(clerkCompleteTalks[Random.Range(0, clerkCompleteTalks.Length)]);
    }
}
