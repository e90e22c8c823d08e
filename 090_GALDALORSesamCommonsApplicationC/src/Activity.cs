using System;
using System.Threading;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// An activity of the <see cref="TaskExecutionService"/>: runs its work in a root scope, which the
    /// task uses to report progress and to check for suspension and abortion.
    /// </summary>
    public class Activity : IActivity
    {
        private readonly Scope scope;
        private readonly Action<IScope> work;
        private readonly Action completedAction;
        private readonly Action<FaultedEventArgs> faultedAction;
        private readonly Action abortedAction;
        private readonly Action<Activity> progressNotification;
        private int status = (int)ActivityStatus.Queued;

        internal Activity(IConcept owner, Scope scope, Action<IScope> work, Action completedAction, Action<FaultedEventArgs> faultedAction,
                          Action abortedAction, Action<Activity> progressNotification, int priority)
        {
            Owner = owner;
            this.scope = scope;
            this.work = work;
            this.completedAction = completedAction;
            this.faultedAction = faultedAction;
            this.abortedAction = abortedAction;
            this.progressNotification = progressNotification;
            Priority = priority;
        }

        public IConcept Owner { get; private set; }

        public ActivityStatus Status
        {
            get { return (ActivityStatus)status; }
        }

        public double Progress
        {
            get { return scope.Progress; }
        }

        /// <summary>Gets the priority: a higher number is started first.</summary>
        internal int Priority { get; private set; }

        public void Abort()
        {
            // A queued activity stops here; a running one stops when its task next checks the scope.
            if (Change(ActivityStatus.Queued, ActivityStatus.Aborted))
            {
                abortedAction?.Invoke();
            }
            scope.Abort();
        }

        public void Suspend()
        {
            if (Change(ActivityStatus.InProgress, ActivityStatus.Suspended))
            {
                scope.Suspend();
            }
        }

        public void Resume()
        {
            if (Change(ActivityStatus.Suspended, ActivityStatus.InProgress))
            {
                scope.Resume();
            }
        }

        /// <summary>Runs the work on the calling thread, unless the activity was aborted while queued.</summary>
        internal void Run()
        {
            if (!Change(ActivityStatus.Queued, ActivityStatus.Starting))
            {
                return;
            }

            try
            {
                Change(ActivityStatus.Starting, ActivityStatus.InProgress);
                scope.ExitIfJobIsAborted();
                work(scope);
                scope.ExitIfJobIsAborted();
                // The callbacks run before the final status is set, so whoever waits for the
                // activity to stop sees their results.
                completedAction?.Invoke();
                SetStatus(ActivityStatus.Completed);
            }
            catch (ExecutableTaskAbortException)
            {
                abortedAction?.Invoke();
                SetStatus(ActivityStatus.Aborted);
            }
            catch (Exception e)
            {
                faultedAction?.Invoke(new FaultedEventArgs { Exception = e, DisplayableMessage = e.Message });
                SetStatus(ActivityStatus.Faulted);
            }
        }

        private bool Change(ActivityStatus from, ActivityStatus to)
        {
            if (Interlocked.CompareExchange(ref status, (int)to, (int)from) != (int)from)
            {
                return false;
            }
            progressNotification?.Invoke(this);
            return true;
        }

        private void SetStatus(ActivityStatus to)
        {
            Interlocked.Exchange(ref status, (int)to);
            progressNotification?.Invoke(this);
        }
    }
}
