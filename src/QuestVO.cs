/*
 * Holds one quest row. title and the three dialogue texts are copied as strings, and requestCount
 * is parsed as an integer, so a non-numeric id or requestCount makes int.Parse throw.
 */
using UnityEngine;

/*
 * 游戏中QUEST数据
 */
public class QuestVO : BaseVO
{
    public string title;
    public string preTalk;//前任务剧情对话
    public string afterTalk;//后任务剧情对话
    public string afterTalk2;//后任务剧情对话
    public int requestCount;//点击后任务可接计数

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.title = jsonData["title"].ToString();
        this.preTalk = jsonData["preTalk"].ToString();
        this.afterTalk = jsonData["afterTalk"].ToString();
        this.afterTalk2 = jsonData["afterTalk2"].ToString();
        this.requestCount = int.Parse(jsonData["requestCount"].ToString());
    }
}
