using System;
using System.Collections.Generic;

/// <summary>
/// A list of listeners called in the order they were added. A dispatch calls the listeners it
/// started with, so listeners may add or remove listeners while it runs.
/// </summary>
public class EventDispatcher<T>
{
    private List<Action<T>> listeners = new List<Action<T>>();

    public void AddListener(Action<T> listener)
    {
        listeners.Add(listener);
    }

    public void RemoveListener(Action<T> listener)
    {
        listeners.Remove(listener);
    }

    public void RemoveAllListener()
    {
        listeners.Clear();
    }

    public void Dispatcher(T data = default(T))
    {
        foreach (Action<T> listener in listeners.ToArray())
        {
            listener(data);
        }
    }
}
