/*
 * Stands in for part of Prism 6.3 (WPF, Unity); this is not Prism's code. PubSubEvent is an event
 * without a payload and PubSubEvent<TPayload> one with a payload; programs derive their event
 * types from them and get the shared instance from IEventAggregator.GetEvent.
 */
using System;

namespace Prism.Events
{
    /// <summary>
    /// An event without a payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            return InternalSubscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// The subscriber is always kept by strong reference, whatever keepSubscriberReferenceAlive says.
        /// </summary>
        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption);
        }

        public void Unsubscribe(Action subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public void Publish()
        {
            InternalPublish(action => ((Action)action)());
        }
    }

    /// <summary>
    /// An event that carries a payload of type TPayload.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return InternalSubscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// The subscriber is always kept by strong reference, whatever keepSubscriberReferenceAlive says.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return InternalSubscribe(action, threadOption);
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            InternalUnsubscribe(subscriber);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(action => ((Action<TPayload>)action)(payload));
        }
    }
}
