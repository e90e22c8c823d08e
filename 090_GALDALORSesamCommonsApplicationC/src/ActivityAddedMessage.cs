namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Published by the task execution service when it queues a new activity.
    /// </summary>
    public class ActivityAddedMessage
    {
        public ActivityAddedMessage(IActivity activity)
        {
            Activity = activity;
        }

        public IActivity Activity { get; private set; }
    }
}
