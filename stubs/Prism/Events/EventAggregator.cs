/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. The event aggregator
 * keeps one event object per event type. The aggregator remembers the SynchronizationContext of
 * the thread that created it, and each event it makes uses that context for UIThread delivery.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Hands out the single shared instance of each event type.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Thread-safe event aggregator. Create it on the UI thread so that subscriptions made with
    /// ThreadOption.UIThread are delivered there.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly object _lock = new object();
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_lock)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events.Add(typeof(TEventType), existing);
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Where a subscriber's action runs when the event is published.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the thread that calls Publish, before Publish returns.</summary>
        PublisherThread,

        /// <summary>Posted to the aggregator's SynchronizationContext, or on the publisher thread if it had none.</summary>
        UIThread,

        /// <summary>On a thread-pool thread.</summary>
        BackgroundThread
    }

    /// <summary>
    /// Identifies one subscription, for Unsubscribe.
    /// </summary>
    public sealed class SubscriptionToken
    {
        internal SubscriptionToken()
        {
        }
    }
}
