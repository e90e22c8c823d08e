/*
 * Routes messages by the exact type argument given to Subscribe and Publish. Subscriptions are
 * kept in per-type lists under one lock, and publishing copies the list before calling any
 * handler. Because Publish uses the static type argument, a message published as a base type
 * reaches only that type's subscribers. The tokens returned by Subscribe are the only handle for
 * listing and removing subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Delivers published messages to the subscribers of their type, in subscription order.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, List<Subscription>> subscriptions = new Dictionary<Type, List<Subscription>>();

        public IEnumerable<SubscriptionToken> GetSubscriptions<TMessage>()
        {
            // Returns a copy of the tokens, so callers can enumerate it while others subscribe. An
            // unknown type gives an empty list.
            lock (this.subscriptions)
            {
                List<Subscription> list;
                return this.subscriptions.TryGetValue(typeof(TMessage), out list)
                    ? list.Select(s => s.Token).ToList()
                    : new List<SubscriptionToken>();
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class
        {
            Subscription[] targets;
            lock (this.subscriptions)
            {
                List<Subscription> list;
                if (!this.subscriptions.TryGetValue(typeof(TMessage), out list))
                {
                    return;
                }

                // Weakly held handlers that were collected leave their subscription.
                list.RemoveAll(s => s.Handler == null);
                targets = list.ToArray();
            }

            // Handlers run outside the lock, so they may subscribe and unsubscribe.
            foreach (var subscription in targets)
            {
                // A handler of another delegate type is skipped. A handler that throws stops
                // delivery to the handlers after it, and the exception reaches the publisher.
                var handler = subscription.Handler as Action<TMessage>;
                handler?.Invoke(message);
            }
        }

        public SubscriptionToken Subscribe<TMessage>(Action<TMessage> actionToPerform)
        {
            // Callers pass lambdas and method groups that nothing else holds: keep them alive.
            var subscription = Subscription.Create(typeof(TMessage), actionToPerform, true);
            lock (this.subscriptions)
            {
                List<Subscription> list;
                if (!this.subscriptions.TryGetValue(typeof(TMessage), out list))
                {
                    list = new List<Subscription>();
                    this.subscriptions.Add(typeof(TMessage), list);
                }

                list.Add(subscription);
            }

            return subscription.Token;
        }

        public void Unsubscribe(SubscriptionToken subscriptionToken)
        {
            lock (this.subscriptions)
            {
                List<Subscription> list;
                // Removal matches by Id within the token's own message type. A token with no type,
                // or a type never subscribed, does nothing.
                if (subscriptionToken.MessageType != null && this.subscriptions.TryGetValue(subscriptionToken.MessageType, out list))
                {
                    list.RemoveAll(s => s.Token.Id == subscriptionToken.Id);
                }
            }
        }
    }
}
