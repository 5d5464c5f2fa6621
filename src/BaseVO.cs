using System.Collections.Generic;
using LitJson;

/// <summary>
/// Base of every config row and game data class. id is a plain field so data classes can hide it
/// with a setter that loads their config.
/// </summary>
public class BaseVO
{
    public int id;

    //解析一行配置
    public virtual void EncodeJson(JsonData jsonData)
    {
    }

    public virtual void CleanUp()
    {
    }

    //用分隔符连接列表 [2,5,9] -> "2,5,9"
    protected static string ListToString<T>(List<T> list, string separator)
    {
        return string.Join(separator, list);
    }
}
