namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Handle returned by IEventAggregator.Subscribe; passing it to Unsubscribe removes that subscription.
    /// </summary>
    public class SubscriptionToken
    {
    }
}
