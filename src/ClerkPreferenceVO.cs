using System.Collections.Generic;
using UnityEngine;

//店员嗜好配置数据
public class ClerkPreferenceVO : BaseVO
{
    public string name;
    public string desc;//描述文字
    public int prefer;//爱好值
    public List<int> mutex;//不兼容的嗜好 - Id

     public override void EncodeJson(LitJson.JsonData jsonData)
    {
        this.id = int.Parse(jsonData["id"].ToString());
        this.name = jsonData["name"].ToString();
        this.desc = jsonData["desc"].ToString();
        this.prefer = int.Parse(jsonData["prefer"].ToString());
        mutex = new List<int>();
        // mutex is a comma list of preference ids; an empty cell gives an empty list.
        string[] temp = jsonData["mutex"].ToString().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in temp)
        {
            mutex.Add(int.Parse(item));
        }
    }
}
