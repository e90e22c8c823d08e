using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Identifies one subscription of the event aggregator; the handle needed to unsubscribe.
    /// </summary>
    public struct SubscriptionToken
    {
        public SubscriptionToken(Guid id, Type messageType)
        {
            this.Id = id;
            this.MessageType = messageType;
        }

        public Guid Id { get; }

        public Type MessageType { get; }
    }
}
