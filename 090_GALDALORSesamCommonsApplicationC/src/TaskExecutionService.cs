/*
 * Runs activities locally. ExecuteAction and ExecuteTask wrap the work in an Activity and hand it
 * to Enqueue, which records it, announces it and calls StartQueued. StartQueued keeps starting the
 * highest-priority queued activity on the thread pool while fewer than the limit run. Each run,
 * when it ends, frees its slot and calls StartQueued again, so the queue drains on its own. The
 * activities list also serves as the lock that guards queue and running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Runs activities locally as tasks: queued by priority (higher first, then in order of arrival),
    /// at most <see cref="NumberOfProcessors"/> at a time.
    /// </summary>
    public class TaskExecutionService : ITaskExecutionService
    {
        /// <summary>
        /// Every activity enqueued since the last Clear, for GetActivities and Terminate.
        /// </summary>
        private readonly List<Activity> activities = new List<Activity>();
        private readonly List<Activity> queue = new List<Activity>();
        private int numberOfProcessors = Environment.ProcessorCount;
        /// <summary>
        /// The number of started activities that have not finished, changed only under the lock.
        /// </summary>
        private int running;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Leaves eventAggregator null, so no ActivityAddedMessage is published.
        /// </summary>
        public TaskExecutionService()
        {
        }

        /// <summary>Creates the service that announces each queued activity (<see cref="ActivityAddedMessage"/>).</summary>
        public TaskExecutionService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public int NumberOfProcessors
        {
            get { return numberOfProcessors; }
            set
            {
                numberOfProcessors = value;
                // Raising the limit starts waiting activities at once. Lowering it stops none of
                // the running ones, only delays new starts.
                StartQueued();
            }
        }

        public string EndPoint { get; set; }

        public Activity ExecuteAction<T>(IConcept owner, Action<IScope, T> action, T context = null,
                                         Action<T> completedAction = null, Action<FaultedEventArgs> faultedAction = null,
                                         Action abortedAction = null,
                                         Action<Activity> progressNotification = null, int priority = 1) where T : class
        {
            // The context is captured, and completedAction is wrapped to receive the same context;
            // a null completedAction stays null.
            return Enqueue(new Activity(owner, new Scope(context), s => action(s, context),
                completedAction == null ? null : () => completedAction(context),
                faultedAction, abortedAction, progressNotification, priority));
        }

        public IActivity ExecuteTask(IConcept owner, IExecutableTask workTask, object context,
                                     Action<object> completedAction = null, Action<FaultedEventArgs> faultedAction = null,
                                     Action abortedAction = null,
                                     Action<Activity> progressNotification = null, int priority = 1)
        {
            return Enqueue(new Activity(owner, new Scope(workTask, context), s => workTask.Execute(s, context),
                completedAction == null ? null : () => completedAction(context),
                faultedAction, abortedAction, progressNotification, priority));
        }

        public IEnumerable<IActivity> GetActivities()
        {
            lock (activities)
            {
                // Returns a copy, so callers can enumerate it without holding the lock.
                return activities.ToArray();
            }
        }

        /// <summary>Forgets all activities; those still queued are not started.</summary>
        public void Clear()
        {
            lock (activities)
            {
                activities.Clear();
                // The running count is untouched, so activities already started keep running and
                // still free their slots when they end.
                queue.Clear();
            }
        }

        /// <summary>Aborts every activity that has not stopped.</summary>
        public void Terminate()
        {
            // Works on a snapshot that includes activities still waiting in the queue.
            foreach (var activity in GetActivities().Where(a => !a.IsStopped()))
            {
                activity.Abort();
            }
        }

        private Activity Enqueue(Activity activity)
        {
            lock (activities)
            {
                activities.Add(activity);
                queue.Add(activity);
            }
            // Publishes outside the lock, so subscribers cannot block other callers of the
            // service.
            eventAggregator?.Publish(new ActivityAddedMessage(activity));
            StartQueued();
            return activity;
        }

        private void StartQueued()
        {
            lock (activities)
            {
                // Math.Max makes a limit of zero or less still run one activity at a time.
                while (running < Math.Max(1, numberOfProcessors) && queue.Count > 0)
                {
                    // OrderByDescending is stable, so equal priorities keep arrival order: queue
                    // [A p1, B p2, C p2] starts B, then C, then A.
                    var next = queue.OrderByDescending(a => a.Priority).First();
                    queue.Remove(next);
                    // An activity that left the Queued status before starting is dropped without
                    // taking a slot.
                    if (next.Status != ActivityStatus.Queued)
                    {
                        continue;
                    }
                    // The count goes up under the lock before the task starts, so a concurrent
                    // StartQueued already sees the slot taken.
                    running++;
                    Task.Run(() =>
                    {
                        try
                        {
                            next.Run();
                        }
                        finally
                        {
                            // Done in finally, so an exception in Run still frees the slot;
                            // StartQueued then takes the lock again to fill it.
                            lock (activities)
                            {
                                running--;
                            }
                            StartQueued();
                        }
                    });
                }
            }
        }
    }
}
