/*
 * Provides typed publish and subscribe. GetEvent lazily creates one shared instance per event
 * type, subscribers register delegates on it, and Publish calls them in subscription order.
 */
using System;
using System.Collections.Generic;

public abstract class EventBase<TPayload>
{
    public delegate void EventAction(TPayload args);

    private List<EventAction> _subscriptions = new List<EventAction>();

    public void Subscribe(EventAction action)
    {
        _subscriptions.Add(action);
    }

    public void Unsubscribe(EventAction action)
    {
        // Remove drops only the first match, so a delegate subscribed twice needs two Unsubscribe
        // calls.
        _subscriptions.Remove(action);
    }

    public void Publish(TPayload payload)
    {
        // Count is re-read on every pass of the loop.
        for (var i = 0; i < _subscriptions.Count; i++)
        {
            _subscriptions[i](payload);
        }
    }
}

public static class EventAggregator
{
    private static Dictionary<Type, object> _events = new Dictionary<Type, object>();

    public static TEventType GetEvent<TEventType>() where TEventType : new()
    {
        object existing;

        // The first request for a type creates its instance, and later requests return that same
        // object.
        if (!_events.TryGetValue(typeof(TEventType), out existing))
        {
            var e = new TEventType();

           _events[typeof(TEventType)]  = e;

           return e;
        }

        return (TEventType)existing;
    }
}
