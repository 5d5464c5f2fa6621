/*
 * Routes global events by name: each type string owns one dispatcher, created the first time a
 * listener is added. Sending a type with no dispatcher does nothing, and removing a listener from
 * an unknown type is a no-op.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Global events by name. EventData.Send and Send(type) both reach the listeners of that name.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Dispatchers are never removed, even after their last listener leaves.
    /// </summary>
    private Dictionary<string, EventDispatcher<EventData>> dispatcherDic = new Dictionary<string, EventDispatcher<EventData>>();

    public void AddListener(string type, Action<EventData> listener)
    {
        EventDispatcher<EventData> dispatcher;
        if (!dispatcherDic.TryGetValue(type, out dispatcher))
        {
            dispatcher = new EventDispatcher<EventData>();
            dispatcherDic.Add(type, dispatcher);
        }
        dispatcher.AddListener(listener);
    }

    public void RemoveListener(string type, Action<EventData> listener)
    {
        EventDispatcher<EventData> dispatcher;
        if (dispatcherDic.TryGetValue(type, out dispatcher))
        {
            dispatcher.RemoveListener(listener);
        }
    }

    public void Send(string type)
    {
        // Builds a bare EventData for the name, so listeners receive no parameters.
        Send(new EventData(type));
    }

    public void Send(EventData data)
    {
        EventDispatcher<EventData> dispatcher;
        if (dispatcherDic.TryGetValue(data.type, out dispatcher))
        {
            dispatcher.Dispatcher(data);
        }
    }
}
