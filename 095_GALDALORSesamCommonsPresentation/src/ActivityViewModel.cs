using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// One row of the activity monitor: an activity of the task execution service with its selection state.
    /// </summary>
    public class ActivityViewModel : ObservableObject
    {
        private bool isSelected;

        public ActivityViewModel(IActivity activity, IEventAggregator eventAggregator)
        {
            Activity = activity;
        }

        public IActivity Activity { get; private set; }

        public IConcept Owner
        {
            get { return Activity.Owner; }
        }

        public ActivityStatus Status
        {
            get { return Activity.Status; }
        }

        /// <summary>Gets a value telling whether the activity has stopped (completed, faulted or aborted).</summary>
        public bool IsCompleted
        {
            get { return Activity.IsStopped(); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetValue(ref isSelected, value, () => IsSelected); }
        }

        public void Abort()
        {
            Activity.Abort();
        }

        public bool CanAbort()
        {
            return !Activity.IsStopped();
        }

        public bool CanSuspend()
        {
            return Status == ActivityStatus.InProgress;
        }

        public bool CanResume()
        {
            return Status == ActivityStatus.Suspended;
        }

        /// <summary>Takes a queued activity off the queue, so that it never starts.</summary>
        public void Unqueue()
        {
            if (Status == ActivityStatus.Queued)
            {
                Activity.Abort();
            }
        }

        public void Cleanup()
        {
        }
    }
}
