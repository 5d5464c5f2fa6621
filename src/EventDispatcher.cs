using System;
using System.Collections.Generic;

/// <summary>
/// A list of listeners called in the order they were added. Listeners may add or remove listeners
/// while a dispatch runs: those added wait for the next dispatch, those removed are not called.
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
            if (listeners.Contains(listener))
            {
                listener(data);
            }
        }
    }
}
