using System.Collections.Generic;

/// <summary>
/// A named event with its parameters. Send hands it to the EventManager listeners of its type.
/// </summary>
public class EventData
{
    public string type;
    private Dictionary<string, object> parameters = new Dictionary<string, object>();

    public EventData()
    {
    }

    public EventData(string type)
    {
        this.type = type;
    }

    public void SetParameter(string key, object value)
    {
        parameters[key] = value;
    }

    //没有该参数时返回默认值
    public T GetParameter<T>(string key)
    {
        object value;
        if (parameters.TryGetValue(key, out value))
        {
            return (T)value;
        }
        return default(T);
    }

    public void Send()
    {
        BaseSingle<EventManager>.GetInstance().Send(this);
    }

    public void CleanUp()
    {
        parameters.Clear();
    }
}
