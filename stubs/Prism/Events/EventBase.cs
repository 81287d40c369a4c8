/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. EventBase holds the
 * subscriptions of one event. Subscribers are kept by strong reference until they unsubscribe.
 * Publishing works on a copy of the list, so a subscriber may unsubscribe (itself or another)
 * while the event is being published.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// Base class of all events handed out by the EventAggregator.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();
        private readonly object _lock = new object();

        /// <summary>
        /// Context used for ThreadOption.UIThread; set by the EventAggregator that made the event.
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }

        /// <summary>
        /// Removes the subscription identified by the token. Does nothing for a null or unknown token.
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            if (token == null)
            {
                return;
            }

            lock (_lock)
            {
                _subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        protected SubscriptionToken InternalSubscribe(Delegate action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var subscription = new Subscription(new SubscriptionToken(), action, threadOption);
            lock (_lock)
            {
                _subscriptions.Add(subscription);
            }

            return subscription.Token;
        }

        /// <summary>
        /// Removes every subscription whose action equals the given delegate.
        /// </summary>
        protected void InternalUnsubscribe(Delegate action)
        {
            if (action == null)
            {
                return;
            }

            lock (_lock)
            {
                _subscriptions.RemoveAll(s => s.Action.Equals(action));
            }
        }

        /// <summary>
        /// Calls invoke with each subscriber's action, on the thread its ThreadOption asks for; the
        /// newest subscriber is called first, as in Prism.
        /// </summary>
        protected void InternalPublish(Action<Delegate> invoke)
        {
            Subscription[] snapshot;
            lock (_lock)
            {
                snapshot = _subscriptions.ToArray();
            }
            Array.Reverse(snapshot);

            SynchronizationContext context = SynchronizationContext;
            foreach (Subscription subscription in snapshot)
            {
                Delegate action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread when context != null:
                        context.Post(_ => invoke(action), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => invoke(action));
                        break;
                    default:
                        invoke(action);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public Subscription(SubscriptionToken token, Delegate action, ThreadOption threadOption)
            {
                Token = token;
                Action = action;
                ThreadOption = threadOption;
            }

            public SubscriptionToken Token { get; }

            public Delegate Action { get; }

            public ThreadOption ThreadOption { get; }
        }
    }
}
