/*
 * Keeps a list of wrapped handlers for each exact event type. TriggerEvent looks up the event's
 * runtime type, so a handler added for a base type does not receive derived events.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Typed dispatch of GameEvent: a handler added for T gets every triggered event of type T.
/// </summary>
public class EventManager
{
    private class Listener
    {
        public Delegate handler;
        public Action<GameEvent> invoke;
        public bool removed;
    }

    private static EventManager _instance;

    public static EventManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new EventManager();
            return _instance;
        }
    }

    private Dictionary<Type, List<Listener>> _listeners = new Dictionary<Type, List<Listener>>();

    public void AddListener<T>(Action<T> handler) where T : GameEvent
    {
        List<Listener> list;
        if (!_listeners.TryGetValue(typeof(T), out list))
        {
            list = new List<Listener>();
            _listeners.Add(typeof(T), list);
        }
        // The wrapper casts back to T. Adding the same handler twice stores two entries, and each
        // event then calls it twice.
        list.Add(new Listener { handler = handler, invoke = e => handler((T)e) });
    }

    public void RemoveListener<T>(Action<T> handler) where T : GameEvent
    {
        List<Listener> list;
        if (!_listeners.TryGetValue(typeof(T), out list))
            return;
        // Only the first match is removed. Delegate equality compares method and target, so an
        // equal delegate created separately also matches.
        int index = list.FindIndex(l => l.handler.Equals(handler));
        if (index < 0)
            return;
        // The flag makes any snapshot in a running TriggerEvent skip this listener.
        list[index].removed = true;
        list.RemoveAt(index);
    }

    /// <summary>
    /// Handlers added while dispatching wait for the next event; handlers removed meanwhile are skipped.
    /// </summary>
    public void TriggerEvent(GameEvent e)
    {
        List<Listener> list;
        if (!_listeners.TryGetValue(e.GetType(), out list))
            return;
        // The copy lets handlers add or remove listeners while the event is dispatched without
        // breaking the loop.
        foreach (Listener listener in list.ToArray())
        {
            if (!listener.removed)
                listener.invoke(e);
        }
    }

    public void RemoveAll()
    {
        foreach (List<Listener> list in _listeners.Values)
        {
            // Marked so a dispatch already under way stops calling them.
            foreach (Listener listener in list)
                listener.removed = true;
        }
        _listeners.Clear();
    }
}
