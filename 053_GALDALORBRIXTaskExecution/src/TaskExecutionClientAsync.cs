/*
 * Runs task-execution jobs in the background and relays their events back to the caller. Queueing
 * a job wraps it in a TaskExecutionWorker, records the worker by job id and starts it. On the
 * worker thread, AsyncQueueJob swaps the caller's callback for an EventBridge, sends the job
 * through a fresh duplex proxy, and blocks until the bridge sees an end state or an error. The
 * bridge hands each event to the caller's callback, posted to the synchronization context captured
 * at construction when there is one, and stores the ending event on the worker so Wait can return
 * it. Other queries and controls pass straight to the service object chosen by the constructor.
 */
using System;
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.BRIX.TaskExecution.Client;
using Weldetec.TaskExecution;
using System.ServiceModel;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
namespace GALDALOR.BRIX.TaskExecution
{
    /// <summary>
    /// Background worker that carries either the job it queues or, for an abort, only the job id,
    /// leaving the other unset. EventBridge writes Done and EndEvent on the worker thread, and
    /// TaskExecutionAsyncClient.Wait reads them.
    /// </summary>
    internal class TaskExecutionWorker : BackgroundWorker
    {
        internal TaskExecutionJob Job { get; set; }
        internal Guid JobId { get; set; }
        internal TaskExecutionWorker(TaskExecutionJob job)
        {
            Job = job;
        }

        internal TaskExecutionWorker(Guid jobId)
        {
            JobId = jobId;
        }

        /// <summary>
        /// Text describing a queueing failure, filled in by the catch blocks of AsyncQueueJob and
        /// carried as the message of the Error event they raise.
        /// </summary>
        internal string Message { get; set; }

        /// <summary>
        /// Set, together with EndEvent, when the job reaches its end.
        /// </summary>
        internal readonly ManualResetEvent Done = new ManualResetEvent(false);

        /// <summary>
        /// The Error or end-state event that released Done; null until then.
        /// </summary>
        internal TaskExecutionEvent EndEvent { get; set; }
    }
    /// <summary>
    /// Callback placed both on a queued job and on its duplex proxy's instance context, so the
    /// service's events for that job arrive here first. It signals the queueing thread through
    /// CompletionEvent, updates the worker and hands each event on to the caller's callback.
    /// </summary>
    public class EventBridge : ITaskExecutionEvent
    {
        private ITaskExecutionEvent _callback = null;
        private SynchronizationContext _callbackSyncContext = null;
        private TaskExecutionWorker _worker = null;

        /// <summary>
        /// Auto-reset: one Set releases the single WaitOne in AsyncQueueJob and then resets itself.
        /// It is set for Aborted, Completed or Faulted state changes and for Error events.
        /// </summary>
        internal AutoResetEvent CompletionEvent { get; set; }

        internal EventBridge(ITaskExecutionEvent callback, SynchronizationContext callbackSyncContext, TaskExecutionWorker worker)
        {
            _callbackSyncContext = callbackSyncContext;
            _worker = worker;
            CompletionEvent = new AutoResetEvent(false);
            this._callback = callback;
        }

        public void NotifyEvent(TaskExecutionEvent e)
        {

            // The switch only traces and signals; every event type, including DebugEvent and
            // Other, still reaches the forwarding step below.
            switch (e.EventType)
            {
                case TaskExecutionEventType.StateChange:
                    // Aborted, Completed and Faulted release the thread blocked in AsyncQueueJob
                    // so it can close its proxy; any other state leaves that thread waiting.
                    if (e.JobState == TaskExecutionJobState.Aborted)
                    {
                        CompletionEvent.Set();
                    }
                    else if (e.JobState == TaskExecutionJobState.Completed)
                    {
                        CompletionEvent.Set();
                    }
                    else if (e.JobState == TaskExecutionJobState.Faulted)
                    {
                        CompletionEvent.Set();
                    }
                    Trace.WriteLine(string.Format("EventBridge: Job state changed to {0}", e.JobState), "GALDALOR.BRIX.TaskExecution");
                    break;
                case TaskExecutionEventType.Progress:
                    // The abort bridge is created with a worker built from a job id only, so its
                    // Job is null. This branch guards against a missing worker or job.
                    if (_worker != null && _worker.Job != null) 
                    {
                        // Copies the reporting processor onto the job instance the worker was
                        // created with, which for QueueJob is the caller's own job object.
                        _worker.Job.Processor =  e.Processor;
                    }
                    Trace.WriteLine(string.Format("Event bridge: Progress {0}", e.Progress), "GALDALOR.BRIX.TaskExecution");               
                    break;
                case TaskExecutionEventType.Error:
                    // An Error event also ends the wait in AsyncQueueJob. The catch blocks there
                    // raise one through this method after a failed queue call, when nothing is
                    // waiting yet.
                    CompletionEvent.Set();
                    Trace.WriteLine("Event bridge: Error", "GALDALOR.BRIX.TaskExecution");
                    break;
                case TaskExecutionEventType.TaskStatus:
                    Trace.WriteLine(string.Format("Event bridge: Task status event from task {0}. Type = {1}",
                                        e.TaskStatusEvent.TaskId, e.TaskStatusEvent.EventType), "GALDALOR.BRIX.TaskExecution");
                    break;
                case TaskExecutionEventType.DebugEvent:
                    break;
                case TaskExecutionEventType.Other:
                    break;

            }

            // Wraps the forwarding step so it can be posted; the as-cast and null checks make a
            // non-event state or a missing caller callback a no-op.
            SendOrPostCallback callback = new SendOrPostCallback(o =>
                                                         {
                                                             TaskExecutionEvent typedEvent = o as TaskExecutionEvent;
                                                             if (typedEvent != null && _callback != null)
                                                             {
                                                                 _callback.NotifyEvent(typedEvent);
                                                             }
                                                         });

            // Post queues the callback on the captured context, such as a UI thread, and returns
            // at once, so Wait may return before the caller's callback has run.
            if (_callbackSyncContext != null)
                _callbackSyncContext.Post(callback, e);
            else if (_callback != null)
                _callback.NotifyEvent(e);

            // The event that ended the job is kept on the worker for Wait, released after the
            // callback when that runs inline.
            if (_worker != null && (e.EventType == TaskExecutionEventType.Error ||
                (e.EventType == TaskExecutionEventType.StateChange && (e.JobHasCompleted || e.JobHasFailed))))
            {
                // EndEvent is assigned before Done.Set so a thread released from Wait never reads
                // it as null. Done is manual-reset, so later Waits for the same job return at once
                // with this event.
                _worker.EndEvent = e;
                _worker.Done.Set();
            }
        }
    }
    /// <summary>
    /// Client whose queue calls return at once and run on background workers, keeping one worker
    /// per queued job id so Wait can block on it. Its other members call the service object created
    /// by the chosen constructor.
    /// </summary>
    [Obsolete("Use TaskExecutionClient instead")]
    public class TaskExecutionAsyncClient : ITaskExecution, ITaskExecutionMonitorAndControl, ITaskExecutionClient
    {

        private bool _inproc = false;
        private ITaskExecutionService _service = null;
        private ITaskExecutionEvent _callback = null;
        private System.ServiceModel.Channels.Binding _binding = null;
        private string _endPointAddress = null;
        /// <summary>
        /// Captured from the constructing thread. It is null when that thread has no context, in
        /// which case callbacks run on the worker thread.
        /// </summary>
        SynchronizationContext _syncContext = null;
        /// <summary>
        /// Keyed by job id and locked on every access, since queueing and Wait can run on different
        /// threads. Entries are never removed, and queueing the same id again replaces the earlier
        /// worker.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Guid, TaskExecutionWorker> _workers = new System.Collections.Generic.Dictionary<Guid, TaskExecutionWorker>();

        public TaskExecutionAsyncClient()
        {
            _syncContext = SynchronizationContext.Current;
            // In-process mode stores no binding or address, so AsyncQueueJob later builds its
            // proxy with the one-argument constructor.
            _service = new TaskExecutionService();
            _inproc = true;
        }

        public TaskExecutionAsyncClient(ITaskExecutionEvent callback)
        {
            _syncContext = SynchronizationContext.Current;
            _service = new TaskExecutionService() { TaskExecutionEventCallback = callback };
            _callback = callback;
            _inproc = true;
        }

        public TaskExecutionAsyncClient(string endPointAddress, System.ServiceModel.Channels.Binding binding, ITaskExecutionEvent callback)
        {
            _syncContext = SynchronizationContext.Current;
            // This remote proxy gets the caller's callback directly; queued jobs instead use their
            // own proxies, whose callback is an EventBridge.
            _service = new TaskExecutionDuplexServiceProxy(new InstanceContext(callback), binding,
                                                            new EndpointAddress(endPointAddress));
            _inproc = false;
            _callback = callback;
            _binding = binding;
            _endPointAddress = endPointAddress;
        }
        #region ITaskExecution Members

        /// <summary>
        /// Returns the job's own id as soon as the worker starts. The queue call and any failure
        /// happen later on the worker thread and show up only through the callback or Wait.
        /// </summary>
        public Guid QueueJob(TaskExecutionJob job, bool logEvents)
        {
            TaskExecutionWorker backgroundWorker = new TaskExecutionWorker(job);
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;

            // Add an event handler to perform the work.
            backgroundWorker.DoWork += new DoWorkEventHandler(AsyncQueueJob);

            // Add an event handler to perform actions after some time has passed.
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_WorkerProgressChange);

            // Add an event handler to perform some action when all the work is done.
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);

            // Finally, tell it to run Asynchronously and return.
            lock (_workers) _workers[job.JobId] = backgroundWorker;
            // The worker is registered before it starts, so Wait finds it by the returned id even
            // if the job ends at once.
            backgroundWorker.RunWorkerAsync(job);

            return job.JobId;
        }

        public Guid QueueTask(Weldetec.TaskExecution.ITask task, Weldetec.TaskExecution.IExecutionContext context, int priority, bool logEvents)
        {
            // The new job carries _callback, which AsyncQueueJob removes again and replaces with
            // an EventBridge, so events reach the caller through the bridge and its
            // synchronization context.
            TaskExecutionJob job = new TaskExecutionJob(_callback, task, context, priority, logEvents);
            TaskExecutionWorker backgroundWorker = new TaskExecutionWorker(job);
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;

            // Add an event handler to perform the work.
            backgroundWorker.DoWork += new DoWorkEventHandler(AsyncQueueJob);

            // Add an event handler to perform actions after some time has passed.
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_WorkerProgressChange);

            // Add an event handler to perform some action when all the work is done.
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);

            // Finally, tell it to run Asynchronously and return.
            lock (_workers) _workers[job.JobId] = backgroundWorker;
            backgroundWorker.RunWorkerAsync(job);

            return job.JobId;
        }

        /// <summary>
        /// Unlike queueing, this and the calls below run on the calling thread, directly through
        /// _service.
        /// </summary>
        public void PostMessage(TaskExecutionEvent e)
        {

            _service.PostMessage(e);
        }

        public void UnqueueTask(Guid jobId)
        {

            _service.UnqueueTask(jobId);
        }

        public TaskExecutionJob TakeJobFromQueue()
        {
            return _service.TakeJobFromQueue();
        }

        public void Checkin(TaskExecutionJob job, TaskExecutionJobState nextState, string message)
        {
            _service.Checkin(job, nextState, message);

        }

        public void Complete(Guid jobId)
        {

            _service.Complete(jobId);
        }

        public void Suspend(Guid jobId)
        {
            _service.Suspend(jobId);
        }

        public void Resume(Guid jobId)
        {

            _service.Resume(jobId);
        }

        /// <summary>
        /// Returns before the abort is sent. Its worker is never stored in _workers, so events on
        /// the abort proxy never release a Wait.
        /// </summary>
        public void Abort(Guid jobId)
        {
            TaskExecutionWorker backgroundWorker = new TaskExecutionWorker(jobId);
            // Add an event handler to perform the work.
            backgroundWorker.DoWork += new DoWorkEventHandler(AsyncAbortJob);
            backgroundWorker.RunWorkerAsync(jobId);
        }

        public TaskExecutionJob[] GetPendingJobs()
        {

            return _service.GetPendingJobs();
        }

        public TaskExecutionJob[] GetExecutingJobs()
        {

            return _service.GetExecutingJobs();
        }

        public TaskExecutionJob[] GetSuspendedJobs()
        {

            return _service.GetSuspendedJobs();
        }

        public TaskExecutionJob[] GetAbortedJobs()
        {

            return _service.GetAbortedJobs();
        }

        public TaskExecutionJob[] GetCompletedJobs()
        {

            return _service.GetCompletedJobs();
        }

        public TaskExecutionJob[] GetAllJobs()
        {

            return _service.GetAllJobs();
        }

        public TaskExecutionJob GetJob(Guid jobId)
        {

            return _service.GetJob(jobId);
        }

        public TaskExecutionJobState GetJobState(Guid jobId)
        {

            return _service.GetJobState(jobId);
        }

        #endregion

        #region ITaskExecutionMonitorAndControl Members


        /// <summary>
        /// Explicit interface member; the as-cast yields null if the TaskExecutionClient built by
        /// NewConnection does not implement this interface.
        /// </summary>
        ITaskExecutionMonitorAndControl ITaskExecutionMonitorAndControl.NewConnection()
        {
            return NewConnection() as ITaskExecutionMonitorAndControl;
        }

        public void Terminate()
        {
            _service.Terminate();
        }

        public void Flush()
        {

            _service.Flush();
        }



        #endregion

        /// <summary>
        /// Blocks until the job queued by this client has completed, been aborted, faulted or failed
        /// to queue; a fault or error raises TaskExecutionException unless throwIfError is false.
        /// </summary>
        public TaskExecutionEvent Wait(TaskExecutionJob job, bool throwIfError = true)
        {
            TaskExecutionWorker worker;
            // The indexer throws KeyNotFoundException for a job not queued through this client,
            // because only QueueJob and QueueTask add workers.
            lock (_workers) worker = _workers[job.JobId];
            // Blocks with no timeout until a bridge sets Done, which happens for an Error event or
            // a completed or failed state change. Queueing failures are turned into Error events,
            // so a failed queue call also releases it.
            worker.Done.WaitOne();
            var e = worker.EndEvent;
            if (throwIfError && (e.JobHasFailed || e.EventType == TaskExecutionEventType.Error))
            {
                // For example, an unreachable endpoint yields an Error event whose message begins
                // "Unable to connect to the task execution service"; that text becomes the
                // exception message, and the event is attached for detail.
                var ex = new TaskExecutionException(e.Message ?? "Job has failed");
                ex.ExecutionEvent = e;
                throw ex;
            }
            return e;
        }

        #region ITaskExecutionClient Members

        public void CloseConnection()
        {
            // Only remote clients hold a proxy to close, so for in-process clients this does
            // nothing. Close is skipped for faulted, closed or closing channels, where WCF's Close
            // would throw or have nothing to do.
            if (_service is TaskExecutionDuplexServiceProxy)
            {
                TaskExecutionDuplexServiceProxy proxy = _service as TaskExecutionDuplexServiceProxy;
                if (proxy.State != CommunicationState.Faulted && proxy.State != CommunicationState.Closed && proxy.State != CommunicationState.Closing)
                {
                    proxy.Close();
                }
            }
        }

        /// <summary>
        /// Builds a fresh TaskExecutionClient in the same mode as this one: in-process with or
        /// without the callback, or remote with the stored address, binding and callback.
        /// </summary>
        public ITaskExecution NewConnection()
        {
            ITaskExecution client = null;
            if (_inproc)
            {

                if (_callback != null)
                {
                    client = new TaskExecutionClient(_callback);
                }
                else
                {
                    client = new TaskExecutionClient();
                }
            }
            else
            {
                client = new TaskExecutionClient(_endPointAddress, _binding, _callback);
            }
            return client;
        }
        #endregion

        
        /// <summary>
        /// DoWork handler running on a thread-pool thread. It holds that thread until the job ends,
        /// so each queued job occupies a worker thread for its whole run.
        /// </summary>
        internal void AsyncQueueJob(object sender, DoWorkEventArgs e)
        {
            TaskExecutionWorker worker = sender as TaskExecutionWorker;
            TaskExecutionJob job = e.Argument as TaskExecutionJob;

            
            //remove the callback since the client side will get this callback for the proxy...... 
            job.RemoveCallback(_callback);
           
            // now add event bridge as a callback to the job
            EventBridge bridge = new EventBridge(_callback, _syncContext, worker);
            // The bridge is added after the removal, so the service reaches the caller only
            // through the bridge, which marshals to _syncContext and records the end event.
            job.AddCallback(bridge);

            TaskExecutionDuplexServiceProxy proxy = null;
            // Without both a binding and an address, the proxy's one-argument constructor is used.
            // This in-process path also queues through a proxy rather than through _service.
            if (_binding == null || string.IsNullOrEmpty(_endPointAddress))
            {
                proxy = new TaskExecutionDuplexServiceProxy(new InstanceContext(bridge));
            }
            else
            {
                proxy = new TaskExecutionDuplexServiceProxy(new InstanceContext(bridge), _binding,
                                                            new EndpointAddress(_endPointAddress));
            }
            try
            {

                proxy.QueueJob(job, job.Priority, job.LogEvents);
                // Blocks indefinitely until the bridge sees an end state or an Error event.
                bridge.CompletionEvent.WaitOne();
            }
            catch (EndpointNotFoundException endpointExp)
            {
                // Both the local job and the worker's job are marked Faulted; the worker was
                // created with this same job object.
                job.State = TaskExecutionJobState.Faulted;
                string msg = string.Format("Unable to connect to the task execution service. Exception details: {0}", endpointExp.Message);
                worker.Job.State = TaskExecutionJobState.Faulted;
                worker.Message = msg;
                // The failure becomes an Error event with state None and zero progress. Pushed
                // through the bridge, it reaches the caller and sets Done, so Wait returns and
                // throws.
                TaskExecutionEvent exception = new TaskExecutionEvent
                {
                    EventType = TaskExecutionEventType.Error,
                    JobId = job.JobId,
                    JobName = job.JobName,
                    JobState = TaskExecutionJobState.None,
                    Message = msg,
                    Progress = 0.0d
                };
                
                bridge.NotifyEvent(exception);
                return;
            }
            catch (Exception exp)
            {
                worker.Job.State = TaskExecutionJobState.Faulted;
                worker.Message = string.Format("Exception while queueing job {0}. Exception details: {1}", job.JobId, exp.Message);
                TaskExecutionEvent exception = new TaskExecutionEvent
                {
                    EventType = TaskExecutionEventType.Error,
                    JobId = job.JobId,
                    JobName = job.JobName,
                    JobState = TaskExecutionJobState.None,
                    Message = worker.Message,
                    Progress = 0.0d
                };

                bridge.NotifyEvent(exception);
                return;
            }
            // Reached only after a normal end, because both catch blocks return first.
            proxy.Close();
        }

        /// <summary>
        /// Sends an abort for the job id on its own proxy. The bridge's worker has no job, so
        /// progress events skip the processor update, and any exception from the abort call is
        /// discarded.
        /// </summary>
        internal void AsyncAbortJob(object sender, DoWorkEventArgs e)
        {
            TaskExecutionWorker worker = sender as TaskExecutionWorker;
            Guid jobId = (Guid)e.Argument;
            EventBridge bridge = new EventBridge(_callback, _syncContext, worker);
            TaskExecutionDuplexServiceProxy proxy = null;
            if (_binding == null || string.IsNullOrEmpty(_endPointAddress))
            {
                proxy = new TaskExecutionDuplexServiceProxy(new InstanceContext(bridge));
            }
            else
            {
                proxy = new TaskExecutionDuplexServiceProxy(new InstanceContext(bridge), _binding,
                                                            new EndpointAddress(_endPointAddress));
            }
            try
            {

                proxy.Abort(jobId);
            }
            catch (Exception)
            {
            }
            proxy.Close();
        }

        internal void backgroundWorker_WorkerProgressChange(object sender, ProgressChangedEventArgs e)
        {
           
        }

        /// <summary>
        /// No completion work happens here; results reach the caller through EventBridge and Wait.
        /// </summary>
        internal void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        public CommunicationState ClientState
        {
            get
            {
                // The cast requires _service to be the duplex proxy made by the endpoint
                // constructor.
                CommunicationState state = ((TaskExecutionDuplexServiceProxy)_service).State;
                return state;
            }
        }
    }
}
