/*
 * Declares a type-keyed publish/subscribe contract: Subscribe returns a token, which Unsubscribe
 * takes back, and GetSubscriptions gives the tokens for one message type.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IEventAggregator
    {
        IEnumerable<SubscriptionToken> GetSubscriptions<TMessage>();
        /// <summary>
        /// Only reference-type messages can be published.
        /// </summary>
        void Publish<TMessage>(TMessage message) where TMessage : class;
        SubscriptionToken Subscribe<TMessage>(Action<TMessage> actionToPerform);
        void Unsubscribe(SubscriptionToken subscriptionToken);
    }
}
