using System;
using System.Collections.Generic;

/// <summary>
/// Base of every event; the fields of a subclass carry the payload and, for check events, the answer.
/// </summary>
public class ModuleEvent
{
    public object sender;

    public ModuleEvent(object sender)
    {
        this.sender = sender;
    }

    public bool IsInstance<T>()
    {
        return this is T;
    }
}

/// <summary>
/// Global event bus. Handlers are kept per exact event type and run synchronously on the
/// dispatching thread, in registration order.
/// </summary>
public static class EventManager
{
    class Entry
    {
        public Delegate handler;
        public Action<ModuleEvent> invoke;
        public bool removed;
    }

    static readonly Dictionary<Type, List<Entry>> s_handlers = new Dictionary<Type, List<Entry>>();

    public static void RegisterEventHandler<T>(Action<T> h) where T : ModuleEvent
    {
        Add(typeof(T), new Entry { handler = h, invoke = e => h((T)e) });
    }

    /// <summary>
    /// Registers an untyped handler for events of type T.
    /// </summary>
    public static void RegisterModuleEventHandler<T>(Action<ModuleEvent> h) where T : ModuleEvent
    {
        Add(typeof(T), new Entry { handler = h, invoke = h });
    }

    /// <summary>
    /// Removes the first handler equal to h (a new delegate of the same method and target matches).
    /// </summary>
    public static void RemoveEventHandler<T>(Action<T> h) where T : ModuleEvent
    {
        lock (s_handlers)
        {
            List<Entry> list;
            if (!s_handlers.TryGetValue(typeof(T), out list))
            {
                return;
            }
            int index = list.FindIndex(entry => entry.handler.Equals(h));
            if (index >= 0)
            {
                list[index].removed = true;
                list.RemoveAt(index);
            }
        }
    }

    /// <summary>
    /// Calls the handlers of e's runtime type before returning. Handlers may register or remove
    /// handlers meanwhile: added ones wait for the next dispatch, removed ones are not called.
    /// </summary>
    public static void DispatchEvent(ModuleEvent e)
    {
        Entry[] entries;
        lock (s_handlers)
        {
            List<Entry> list;
            if (!s_handlers.TryGetValue(e.GetType(), out list) || list.Count == 0)
            {
                return;
            }
            entries = list.ToArray();
        }
        foreach (Entry entry in entries)
        {
            if (!entry.removed)
            {
                entry.invoke(e);
            }
        }
    }

    static void Add(Type type, Entry entry)
    {
        lock (s_handlers)
        {
            List<Entry> list;
            if (!s_handlers.TryGetValue(type, out list))
            {
                list = new List<Entry>();
                s_handlers.Add(type, list);
            }
            list.Add(entry);
        }
    }
}
