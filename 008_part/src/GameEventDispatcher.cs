using System.Collections.Generic;

/// <summary>
/// 事件分发: listeners by event name; dispatching calls each listener of that name in the order
/// they were added.
/// </summary>
public static class GameEventDispatcher
{
    private static readonly Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

    public static void addListener(string name, OnGameEvent listener)
    {
        List<OnGameEvent> list;
        if (!listeners.TryGetValue(name, out list))
            listeners[name] = list = new List<OnGameEvent>();
        list.Add(listener);
    }

    /// <summary>
    /// Listens to the events named after a game value.
    /// </summary>
    public static void addListener(G_DataType name, OnGameEvent listener)
    {
        addListener(name.ToString(), listener);
    }

    public static void removeListener(G_DataType name, OnGameEvent listener)
    {
        removeListener(name.ToString(), listener);
    }

    public static void removeListener(string name, OnGameEvent listener)
    {
        List<OnGameEvent> list;
        if (listeners.TryGetValue(name, out list))
            list.Remove(listener);
    }

    public static void dispatcherEvent(string name, GameEvent evt)
    {
        Dispatch(name, null, evt);
    }

    /// <summary>
    /// Dispatches under the event's own name.
    /// </summary>
    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        Dispatch(evt.name, sender, evt);
    }

    private static void Dispatch(string name, object sender, GameEvent evt)
    {
        List<OnGameEvent> list;
        if (name == null || !listeners.TryGetValue(name, out list))
            return;
        foreach (OnGameEvent listener in list.ToArray())
            listener(sender, evt);
    }
}
