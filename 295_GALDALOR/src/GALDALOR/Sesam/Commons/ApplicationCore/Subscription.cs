using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// An observable subscription.
    /// </summary>
    internal class Subscription
    {
        private readonly bool keepReferenceAlive;
        private readonly object target;
        private readonly SubscriptionToken token;

        /// <summary>
        /// Initializes a new instance of the Subscription class.
        /// </summary>
        /// <param name="action">Delegate reference.</param>
        /// <param name="token">Subscription token.</param>
        /// <param name="keepReferenceAlive">If false stores a WeakReference to the delegate.</param>
        private Subscription(Delegate action, SubscriptionToken token, bool keepReferenceAlive)
        {
            this.keepReferenceAlive = keepReferenceAlive;
            // With a weak reference the subscription does not keep the delegate, or the object it
            // targets, from being collected.
            this.target = !keepReferenceAlive ? new WeakReference(action) : action;
            this.token = token;
        }

        /// <summary>
        /// Gets the handler for the subscription.
        /// 
        /// If keepReferenceAlive is set to True, it returns the action as passed in the constructor.
        /// Else, if it is set to False, it checks if the weak reference is still alive. If it is alive,
        /// it returns the action. If not, it returns null.
        /// </summary>
        public Delegate Handler
        {
            // Returns null once a weakly held delegate has been collected, so callers must check
            // for null before invoking.
            get { return this.keepReferenceAlive ? (Delegate)this.target : (Delegate)((WeakReference)this.target).Target; }
        }

        /// <summary>
        /// Gets the subscription token.
        /// </summary>
        public SubscriptionToken Token
        {
            get { return this.token; }
        }

        /// <summary>
        /// Creates an instance of Subscription.
        /// </summary>
        /// <param name="messageType">Type of the message that will be subscribed in.</param>
        /// <param name="actionToPerform">Delegate of the action to perform when a message is published.</param>
        /// <param name="keepReferenceAlive">Whether it should keep a strong or weak reference to the delegate of the action.</param>
        /// <returns>Created object.</returns>
        public static Subscription Create(Type messageType, Delegate actionToPerform, bool keepReferenceAlive)
        {
            // A fresh Guid per call means subscribing the same delegate twice yields two distinct
            // tokens.
            var token = new SubscriptionToken(Guid.NewGuid(), messageType);
            // The constructor is private, so this method is the only way to obtain a subscription
            // and its token.
            return new Subscription(actionToPerform, token, keepReferenceAlive);
        }
    }
}
