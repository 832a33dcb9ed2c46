// Replacement for the string-keyed event messenger the scripts use. Broadcasting an event nobody
// listens to, or removing a listener that is not there, does nothing.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Messenger
{
    static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    static readonly HashSet<string> permanentMessages = new HashSet<string>();

    public static void MarkAsPermanent(string eventType)
    {
        permanentMessages.Add(eventType);
    }

    /// <summary>
    /// Drops every event not marked permanent, with its listeners.
    /// </summary>
    public static void Cleanup()
    {
        foreach (string eventType in eventTable.Keys.Where(e => !permanentMessages.Contains(e)).ToList())
        {
            eventTable.Remove(eventType);
        }
    }

    public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Action<T> handler) { Add(eventType, handler); }
    public static void RemoveListener(string eventType, Action handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Action<T> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        (Listeners(eventType) as Action)?.Invoke();
    }

    /// <summary>
    /// A listener with another signature is skipped silently here, whereas the messenger this
    /// imitates throws on that mismatch.
    /// </summary>
    public static void Broadcast<T>(string eventType, T arg1)
    {
        (Listeners(eventType) as Action<T>)?.Invoke(arg1);
    }

    static Delegate Listeners(string eventType)
    {
        return eventTable.TryGetValue(eventType, out Delegate listeners) ? listeners : null;
    }

    static void Add(string eventType, Delegate handler)
    {
        eventTable[eventType] = Delegate.Combine(Listeners(eventType), handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        Delegate rest = Delegate.Remove(Listeners(eventType), handler);
        if (rest == null) eventTable.Remove(eventType); else eventTable[eventType] = rest;
    }
}
