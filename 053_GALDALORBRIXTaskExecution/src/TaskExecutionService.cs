/*
 * Server side of the task execution service: clients queue jobs, processors take them, and every
 * state change goes through Checkin, which updates the queued job, informs its task, and records a
 * state-change event. All job storage goes through the static JobQueueHandler, so every service
 * instance works on the same queue, and ConcurrencyMode.Multiple lets calls run concurrently.
 * Event callbacks are attached to jobs, taken either from TaskExecutionEventCallback or from the
 * duplex callback channel. Suspend, Resume and Abort are thin wrappers over Checkin. Terminate
 * closes the queue and signals a static completion event that a host can wait on.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;

using Weldetec.TaskExecution;


namespace GALDALOR.BRIX.TaskExecution
{
    /// <summary>
    /// This WCF Service implementation will implement the server side
    /// of the task execution service contract.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, MaxItemsInObjectGraph = 1000000)]
    public class TaskExecutionService : ITaskExecutionDuplexService
    {
        /// <summary>
        /// Category passed to every Trace.WriteLine in this class.
        /// </summary>
        public const string TaskExecutionTraceCategory = "GALDALOR.BRIX.TaskExecution";

        #region Declarations

        /// <summary>
        /// Static, so one event is shared by all instances; nothing here resets it, so once
        /// Terminate sets it, it stays signaled.
        /// </summary>
        private static ManualResetEvent _completionEvent;    // allows us to unblock the main thread upon service shut-down

        #endregion

        #region Static Functions

        /// <summary>
        /// Static Constructor
        /// </summary>
        static TaskExecutionService()
        {
            Trace.WriteLine("Initializing TaskExecutionService...", TaskExecutionTraceCategory);
            // Created unsignaled, so a waiter blocks until Terminate calls Set.
            _completionEvent = new ManualResetEvent(false);
            Trace.WriteLine("TaskExecutionService initialized...", TaskExecutionTraceCategory);
        }

        /// <summary>
        /// Gets the completion event which can be used to unblock the main servicing thread.
        /// </summary>
        public static EventWaitHandle CompletionEvent { get { return _completionEvent; } }

        #endregion

        #region Class Constructors

        /// <summary>
        /// A no-args constructor needed for WCF
        /// </summary>
        public TaskExecutionService() { }

        /// <summary>
        /// A constructor that will mainly be called by WCF host
        /// </summary>
        /// <param name="runWithCallback">True, if a callback connection is per request active</param>
        public TaskExecutionService(bool runWithCallback)
            : this()
        {
            // Passing false makes _GetCallback return null for every call on this instance.
            this._withCallback = runWithCallback;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Starts true and is switched off for good by QueueJob when no callback is found, or by
        /// _GetCallback when fetching the callback channel throws.
        /// </summary>
        private bool _withCallback = true;
        /// <summary>
        /// When set, this takes precedence over the callback channel of the current operation
        /// context.
        /// </summary>
        public ITaskExecutionEvent TaskExecutionEventCallback { get; set; }

        #endregion

        #region Implementation of ITaskExecutionService

        public System.Guid QueueJob(TaskExecutionJob job, int priority, bool logEvents)
        {
            string msg;

            // A JobId that is already known is rejected with a FaultException, so the client
            // receives a fault and nothing is scheduled.
            if(JobQueueHandler.GetJob(job.JobId) != null)
            {
                msg = string.Format("Job {0} has already been queued", job.JobId);
                Weldetec.TaskExecution.Log.Error(msg, null, LogEventTypes.Service);
                throw new FaultException(msg);
            }

            ITaskExecutionEvent callback = _GetCallback();

            // When no callback is found, later calls on this instance skip the callback lookup
            // altogether.
            if (callback != null)
                job.AddCallback(callback);
            else
                _withCallback = false;
            
            JobQueueHandler.ScheduleJob(job);
            
            return job.JobId;
        }
        
        public void UnqueueTask(System.Guid jobId)
        {
            JobQueueHandler.RemoveJob(jobId);
        }

        public TaskExecutionJob TakeJobFromQueue()
        {
            // The requester is read before the job is taken; it is empty when the header is
            // missing.
            string requester = _GetRequester();
            TaskExecutionJob job = JobQueueHandler.ExecuteJob();

            if (job != null)
            {
                // An empty requester leaves any existing Processor value untouched.
                if (!string.IsNullOrEmpty(requester))
                    job.Processor = requester;

                // The calling processor's callback is added as well, so it receives the job's
                // events alongside the client that queued it.
                ITaskExecutionEvent callback = _GetCallback();

                if (callback != null)
                    job.AddCallback(callback);

                // Runs only after Processor and the callback are set.
                job.GotoExecuting();
            }

            return job;
        }

        public void Checkin(TaskExecutionJob inputJob, TaskExecutionJobState nextState, string message)
        {
            // Repeating the current state is ignored and records no event, except Executing, which
            // always passes, so Resume on an executing job still runs. For example, a Suspended
            // job checked in as Suspended returns here.
            if(nextState != TaskExecutionJobState.Executing && nextState == inputJob.State)
                return;

            // The input may be a serialized copy sent by a caller, so changes are applied to the
            // instance held by the queue.
            TaskExecutionJob queuedJob = JobQueueHandler.GetJob(inputJob.JobId);

            if (queuedJob == null)
            {
                string msg = string.Format("Job {0} is an unscheduled job.", inputJob.JobId);
                Weldetec.TaskExecution.Log.Error(msg, null, LogEventTypes.Service);
                throw new FaultException(msg);
            }

            // Copies the caller's job data first, so the state handling below works on current
            // values.
            queuedJob.UpdateJob(inputJob);

            switch (nextState)
            {
                case TaskExecutionJobState.Pending:
                    // Pending sends the job back to the queue for another processor.
                    JobQueueHandler.RescheduleJob(queuedJob);
                    break;

                case TaskExecutionJobState.Completed:

                    // The finish time is stamped before the queue marks the job completed.
                    queuedJob.FinalizedTime = DateTime.Now;
                    JobQueueHandler.CompleteJob(queuedJob.JobId);
                    queuedJob.GotoCompleted();
                    break;
                
                case TaskExecutionJobState.Aborting:
                    // Abort mechanisms are tried in order (ITaskExecutionControl context,
                    // ITaskController data, job scope), and only the first match is used.
                    if (queuedJob.JobContext is Weldetec.TaskExecution.ITaskExecutionControl)
                    {
                        Weldetec.TaskExecution.ITaskExecutionControl taskExecution = queuedJob.JobContext as Weldetec.TaskExecution.ITaskExecutionControl;
                        taskExecution.AbortTaskExecution();
                    }
                    else if (queuedJob.JobData is ITaskController)
                    {
                        ITaskController task = queuedJob.JobData as ITaskController;
                        task.Abort();
                    }
                    else if (queuedJob.JobScope != null)
                    {
                        queuedJob.JobScope.Abort();
                    }
                    else
                    {
                        // This recursive check-in moves the job to Aborted, so GotoAborting below
                        // is skipped.
                        Checkin(queuedJob, TaskExecutionJobState.Aborted, string.Format("Job aborted by the client at {0}", DateTime.Now));
                        // After the nested check-in, this break still falls through to the event
                        // code below, so the job records an Aborted event followed by an Aborting
                        // event.
                        break;
                    }
                    // Reached only after an abort was signaled; the job stays Aborting until a
                    // later check-in with Aborted, which finalizes it.
                    queuedJob.GotoAborting();
                    break;

                case TaskExecutionJobState.Aborted:

                    queuedJob.FinalizedTime = DateTime.Now;
                    JobQueueHandler.AbortJob(queuedJob.JobId);
                    queuedJob.GotoAborted();
                    break;

                case TaskExecutionJobState.Suspended:
                    // The task is suspended before the job state and the queue are updated.
                    if (queuedJob.JobData is ITaskController)
                    {
                        ITaskController task = queuedJob.JobData as ITaskController;
                        task.Suspend();
                    }
                    queuedJob.GotoSuspended();
                    JobQueueHandler.SuspendJob(queuedJob.JobId);
                    break;

                case TaskExecutionJobState.Executing:
                    if(queuedJob.JobData is ITaskController)
                    {
                        ITaskController task = queuedJob.JobData as ITaskController;

                        // Resume is called only when the task reports itself suspended, so
                        // checking in an already executing job does not resume a running task.
                        if(task.IsSuspended)
                        {
                            task.Resume();
                        }
                    }
                    queuedJob.GotoExecuting();
                    JobQueueHandler.ResumeJob(queuedJob.JobId);
                    break;

                case TaskExecutionJobState.Faulted:
                    // The check-in message is handed to the job as the fault detail.
                    queuedJob.GotoFaulted(message);
                    JobQueueHandler.FaultJob(queuedJob.JobId);
                    break;

                default:
                    // Any other state is set directly, with no queue or task action.
                    queuedJob.State = nextState;
                    break;
            }

            string m;

            // For example, state Completed with message "ok" gives "Job <id> checked in with state
            // Completed. Details: ok".
            if (!string.IsNullOrEmpty(message))
            {
                m = string.Format("Job {0} checked in with state {1}. Details: {2}", queuedJob.JobId, nextState.ToString(), message);
            }
            else
            {
                m = string.Format("Job {0} checked in with state {1}", queuedJob.JobId, nextState.ToString());
            }

            Trace.WriteLine(m, TaskExecutionTraceCategory);

            // The event records the requested state and is added to the queued job with its name.
            TaskExecutionEvent e = TaskExecutionEvent.New(queuedJob.JobId,
                                                          TaskExecutionEventType.StateChange,
                                                          nextState, m);

            e.JobName = queuedJob.JobName;
            queuedJob.AddEvent(e);
        }

        public void PostMessage(TaskExecutionEvent e)
        {
            TaskExecutionJob job = JobQueueHandler.GetJob(e.JobId);

            // Messages for an unknown job id are dropped without error.
            if(job != null)
            {
                job.PostEvent(e);
            }
        }

        public void Suspend(Guid jobId)
        {
            TaskExecutionJob job = this.GetJob(jobId);

            if (job != null)
            {
                // The trace below is written even when the job id is unknown.
                Checkin(job, TaskExecutionJobState.Suspended, "");
            }

            Trace.WriteLine(string.Format("Job {0} suspended at {1}", jobId, DateTime.Now ), TaskExecutionTraceCategory);
        }

        public void Resume(Guid jobId)
        {
            TaskExecutionJob job = this.GetJob(jobId);

            if (job != null)
            {
                // Suspended or Executing jobs resume; any other state, or an unknown id, ends in
                // the warning trace instead.
                if (job.State == TaskExecutionJobState.Suspended || job.State == TaskExecutionJobState.Executing)
                {
                    Checkin(job, TaskExecutionJobState.Executing, "");
                    Trace.WriteLine(string.Format("Job {0} resumed at {1}", jobId, DateTime.Now), TaskExecutionTraceCategory);
                    return;
                }
            }

            Trace.WriteLine(string.Format("Warning: Job {0} could not be resumed because it is already completed", jobId), TaskExecutionTraceCategory);
        }

        public void Abort(Guid jobId)
        {
            TaskExecutionJob job = this.GetJob(jobId);

            if (job != null)
            {
                // Goes through the Aborting branch of Checkin, which signals the task or aborts
                // the job directly when there is nothing to signal.
                Checkin(job, TaskExecutionJobState.Aborting, string.Format("Job aborted by the client at {0}", DateTime.Now));
            }

            Trace.WriteLine(string.Format("Job {0} aborted at {1}", jobId, DateTime.Now), TaskExecutionTraceCategory);
        }

        public void Complete(Guid jobId)
        {
            // Only removes the job from the queue, with no state change or event.
            this.UnqueueTask(jobId);
        }

        public TaskExecutionJob[] GetPendingJobs()
        {
            // These getters return the queue handler's arrays as they are.
            TaskExecutionJob[] jobs = JobQueueHandler.PendingJobs;

            return jobs;
        }

        public TaskExecutionJob[] GetExecutingJobs()
        {
            TaskExecutionJob[] jobs = JobQueueHandler.ExecutingJobs;

            return jobs;
        }

        public TaskExecutionJob[] GetSuspendedJobs()
        {
            TaskExecutionJob[] jobs = JobQueueHandler.SuspendedJobs;

            return jobs;
        }

        public TaskExecutionJob[] GetAbortedJobs()
        {
            TaskExecutionJob[] jobs = JobQueueHandler.AbortedJobs;

            return jobs;
        }

        public TaskExecutionJob[] GetCompletedJobs()
        {
            TaskExecutionJob[] jobs = JobQueueHandler.CompletedJobs;

            return jobs;
        }


        public TaskExecutionJob[] GetAllJobs()
        {
            TaskExecutionJob[] jobs = JobQueueHandler.AllJobs;

            return jobs;
        }

        public TaskExecutionJob GetJob(Guid jobId)
        {
            TaskExecutionJob job = JobQueueHandler.GetJob(jobId);

            return job;
        }

        public TaskExecutionJobState GetJobState(Guid jobId)
        {
            // None is returned for an unknown job id.
            TaskExecutionJobState state = TaskExecutionJobState.None;
            
            TaskExecutionJob job = JobQueueHandler.GetJob(jobId);
            if(job != null)
                state = job.State;

            return state;
        }

        public void Terminate()
        {            
            // The queue is closed before the completion event releases any waiting host.
            JobQueueHandler.CloseQueue();
            _completionEvent.Set();

            Trace.WriteLine("Closing TaskExecutionService...", TaskExecutionTraceCategory);
        }

        public void Flush()
        {
            JobQueueHandler.Flush();
            Trace.WriteLine("Job queue has been flushed...", TaskExecutionTraceCategory);
        }

        #endregion

        #region Private Properties & Functions
        
        /// <summary>
        /// The explicit callback property wins; otherwise the duplex callback channel is fetched,
        /// and any exception there turns callbacks off for this instance.
        /// </summary>
        private ITaskExecutionEvent _GetCallback()
        {
            ITaskExecutionEvent callback = null;
            
            if (_withCallback)
            {
                if(this.TaskExecutionEventCallback != null)
                {
                    callback = this.TaskExecutionEventCallback;
                }
                else if (OperationContext.Current != null)
                {
                    try
                    {
                        callback = OperationContext.Current.GetCallbackChannel<ITaskExecutionEvent>();
                    }
                    catch(Exception)
                    {
                        callback = null;
                        _withCallback = false;
                    }
                }
            }

            return callback;
        }

        private string _GetRequester()
        {
            string requester = "";
            
            if(OperationContext.Current != null)
            {
                // The RequestOrigin header is optional; when it is missing the requester stays empty.
                int headerIndex = OperationContext.Current.IncomingMessageHeaders.FindHeader("RequestOrigin", "http://taskexecution.example/TaskExecution");
                // FindHeader returns a negative index when the header is absent, and the requester
                // then stays empty.
                if (headerIndex >= 0)
                    requester = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(headerIndex);
            }
            
            return requester;
        }
        #endregion
    }
}
