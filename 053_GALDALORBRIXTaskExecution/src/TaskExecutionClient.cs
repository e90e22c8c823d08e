/*
 * Gives callers one client for queuing, controlling and watching task jobs, either in process or
 * through WCF proxies to a remote endpoint. Every operation is forwarded to the single _service
 * object chosen by the constructor. When a callback is given, events pass through an
 * EventDispatcher that calls the caller's handler and then _OnTaskExecutionEvent. That method
 * records the latest event per job and signals a per-job wait handle. The WaitForEvent overloads
 * block on those handles, so a wait ends only after _OnTaskExecutionEvent has run for that job.
 */
namespace GALDALOR.BRIX.TaskExecution
{
    using Weldetec.TaskExecution;
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using GALDALOR.BRIX.TaskExecution.Client;
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading;

    public class TaskExecutionClient : ITaskExecution, ITaskExecutionMonitorAndControl, ITaskExecutionClient
    {
        private bool _inproc;
        /// <summary>
        /// Holds the latest event received for each job id; an older event for the same job is
        /// overwritten.
        /// </summary>
        private Dictionary<Guid, TaskExecutionEvent> _jobEvents = new Dictionary<Guid, TaskExecutionEvent>();
        /// <summary>
        /// Holds one auto-reset handle per job id. This dictionary is also the lock object guarding
        /// both dictionaries.
        /// </summary>
        private Dictionary<Guid, EventWaitHandle> _events = new Dictionary<Guid, EventWaitHandle>();
        private ITaskExecutionService _service;
        private DuplexChannelFactory<ITaskExecutionDuplexService> _channelFactory;
        private ITaskExecutionEvent _callback;
        private Binding _binding;
        /// <summary>
        /// The binding and endpoint address are read only by NewConnection, which uses them to open
        /// another remote client to the same endpoint.
        /// </summary>
        private string _endPointAddress;

        /// <summary>
        /// No dispatcher is created here, so waits can only be released through the job callbacks
        /// added when queuing.
        /// </summary>
        public TaskExecutionClient()
        {
            _service = new TaskExecutionService();
            _inproc = true;
        }

        public TaskExecutionClient(ITaskExecutionEvent callback)
        {
            var dispatcher = new EventDispatcher(
                    (e) =>
                    {
                        callback.NotifyEvent(e);
                        _OnTaskExecutionEvent(e);
                    });

            // The dispatcher is set as the service's event callback and kept in _callback, so
            // NewConnection and QueueTask can pass it on.
            _service = new TaskExecutionService() { TaskExecutionEventCallback = dispatcher };
            _callback = dispatcher;
            _inproc = true;
        }

        /// <summary>
        /// Wraps the delegate so it takes the same dispatcher path as an ITaskExecutionEvent
        /// callback.
        /// </summary>
        public TaskExecutionClient(Action<TaskExecutionEvent> callback)
            : this(new ActionEventHandler(callback))
        {
        }

        public TaskExecutionClient(string endPointAddress, Binding binding, ITaskExecutionEvent callback)
        {
            if (callback != null)
            {
                // As in process: the caller's callback first, then the wait bookkeeping.
                var events = new EventDispatcher(e => { callback.NotifyEvent(e); _OnTaskExecutionEvent(e); });
                // A duplex proxy is needed so the remote service can call back into the dispatcher
                // hosted by the InstanceContext.
                _service = new TaskExecutionDuplexServiceProxy(new InstanceContext(events), binding,
                                                               new EndpointAddress(endPointAddress));
                _callback = events;
            }
            else
            {
                // Without a callback, a plain proxy is used and _callback stays null, so
                // NewConnection also builds callback-less clients.
                _service = new TaskExecutionServiceProxy(binding, new EndpointAddress(endPointAddress));
                _callback = null;
            }
            _inproc = false;
            _binding = binding;
            _endPointAddress = endPointAddress;
        }

        public TaskExecutionClient(string endPointAddress, Binding binding, Action<TaskExecutionEvent> callback)
        {
            if (callback != null)
            {
                var events = new EventDispatcher(e => { callback(e); _OnTaskExecutionEvent(e); });
                _service = new TaskExecutionDuplexServiceProxy(new InstanceContext(events), binding,
                                                               new EndpointAddress(endPointAddress));
                _callback = events;
            }
            else
            {
                _service = new TaskExecutionServiceProxy(binding, new EndpointAddress(endPointAddress));
                _callback = null;
            }
            _inproc = false;
            _binding = binding;
            _endPointAddress = endPointAddress;
        }

        /// <summary>
        /// _inproc keeps its default false and _callback stays null, so NewConnection yields
        /// another remote client without callbacks.
        /// </summary>
        public TaskExecutionClient(string endPointAddress, Binding binding)
        {
            _service = new TaskExecutionServiceProxy(binding, new EndpointAddress(endPointAddress));
            _binding = binding;
            _endPointAddress = endPointAddress;
        }

        public Guid QueueJob(TaskExecutionJob job, bool logEvents)
        {
            // Setting Connection and adding _OnTaskExecutionEvent lets events raised through the
            // job also feed the wait handles used by WaitForEvent.
            job.Connection = this;
            job.BindTaskEvents();
            job.AddCallback(_OnTaskExecutionEvent);
            return _service.QueueJob(job, job.Priority, logEvents);
        }

        public Guid QueueTask(ITask task, IExecutionContext context, int priority, bool logEvents)
        {
            // The job receives _callback, which is null for clients built without a callback.
            TaskExecutionJob job = new TaskExecutionJob(_callback, task, context, priority, logEvents);
            job.Connection = this;
            job.AddCallback(_OnTaskExecutionEvent);
            return _service.QueueJob(job, priority, logEvents);
        }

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

        public void Abort(Guid jobId)
        {
            _service.Abort(jobId);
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


        /// <summary>
        /// NewConnection always returns a TaskExecutionClient, which implements this interface, so
        /// the as cast does not yield null.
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

        public ITaskExecutionService Service
        {
            get { return _service; }
        }

        public void CloseConnection()
        {
            // Only duplex proxies are closed; an in-process service or a plain proxy is left as it
            // is. Close is skipped on a faulted, closed or closing channel, because calling Close
            // on a faulted communication object throws.
            if (_service is TaskExecutionDuplexServiceProxy)
            {
                var proxy = _service as TaskExecutionDuplexServiceProxy;
                if (proxy.State != CommunicationState.Faulted &&
                    proxy.State != CommunicationState.Closed &&
                    proxy.State != CommunicationState.Closing)
                {
                    proxy.Close();
                }
            }
        }

        public ITaskExecution NewConnection()
        {
            ITaskExecution connection = null;
            // An in-process client with a callback passes its own dispatcher as the new client's
            // callback. An event reaching the new client is first handed to this client's
            // dispatcher and then recorded for the new client's waits.
            if (_inproc)
            {
                if (_callback != null)
                    connection = new TaskExecutionClient(_callback);
                else
                    connection = new TaskExecutionClient();
            }
            else
            {
                // _callback is declared as ITaskExecutionEvent, so this picks that constructor; a
                // null value yields a plain proxy.
                connection = new TaskExecutionClient(_endPointAddress, _binding, _callback);
            }
            return connection;
        }

        public CommunicationState ClientState
        {
            get
            {
                CommunicationState result;
                // Without a channel factory, the state comes from whichever proxy is in use. An
                // in-process service has no channel and is reported as Created.
                if (_channelFactory != null)
                {
                    result = _channelFactory.State;
                }
                else if (_service is TaskExecutionDuplexServiceProxy)
                {
                    result = ((TaskExecutionDuplexServiceProxy)_service).State;
                }
                else if (_service is TaskExecutionServiceProxy)
                {
                    result = ((TaskExecutionServiceProxy)_service).State;
                }
                else
                {
                    result = CommunicationState.Created;
                }
                return result;
            }
        }

        /// <summary>
        /// Wait for a task job to end
        /// </summary>
        /// <param name="job">Task job to wait for until completion</param>
        /// <param name="throwIfError">Throws an excteption if there was any error</param>
        /// <returns>The execution event that terminates the job</returns>
        public TaskExecutionEvent Wait(TaskExecutionJob job, bool throwIfError = true)
        {
            // JobHasCompleted is true for Completed and Aborted but not for Faulted. With
            // throwIfError true, a faulted job throws in WaitForEvent. With it false, the wait
            // goes on to a later Completed or Aborted event.
            return WaitForEvent(job, (e) => e.JobHasCompleted, throwIfError);
        }

        /// <summary>
        /// Wait for a task job to meet some condition
        /// </summary>
        /// <param name="job">Task job to wait for until completion</param>
        /// <param name="selection">Selects when the wait is to end</param>
        /// <param name="throwIfError">Throws an excteption if there was any error</param>
        /// <returns>The execution event that terminates the job</returns>
        public TaskExecutionEvent WaitForEvent(TaskExecutionJob job, Func<TaskExecutionEvent, bool> selection, bool throwIfError = true)
        {
            return WaitForEvent(job.JobId, selection, throwIfError);
        }

        /// <summary>
        /// Wait for a task job to meet some condition
        /// </summary>
        /// <param name="jobId">Id of the task job to wait for</param>
        /// <param name="selection">Selects when the wait is to end</param>
        /// <param name="throwIfError">Throws an exception if there was any error</param>
        /// <returns>The execution event that ends the wait</returns>
        public TaskExecutionEvent WaitForEvent(Guid jobId, Func<TaskExecutionEvent, bool> selection, bool throwIfError = true)
        {
            TaskExecutionEvent e = WaitForEvent(jobId, throwIfError);
            // Each pass blocks for the next signal and tests only the latest recorded event. If
            // two events arrive before the waiter wakes, the auto-reset handle releases it once
            // and only the second event is tested.
            while (!selection(e))
            {
                e = WaitForEvent(jobId, throwIfError);
            }
            return e;
        }

        /// <summary>
        /// Wait for a task job to reach any event condition
        /// </summary>
        /// <param name="job">Task job to wait for</param>
        /// <param name="throwIfError">Throw a <see cref="TaskExecutionException" /> if there was any error</param>
        public TaskExecutionEvent WaitForEvent(TaskExecutionJob job, bool throwIfError = true)
        {
            return WaitForEvent(job.JobId, throwIfError);
        }

        public TaskExecutionEvent WaitForEvent(Guid jobId, bool throwIfError = true)
        {
            TaskExecutionEvent e = null;

            // Create a new event if one does not exist

            EventWaitHandle ev = null;
            Monitor.Enter(_events);
            // The handle may already exist, either from an earlier wait or created already
            // signaled by _OnTaskExecutionEvent when an event came before any wait.
            if (_events.ContainsKey(jobId))
                ev = _events[jobId];
            else
            {
                ev = new AutoResetEvent(false);
                _events.Add(jobId, ev);
            }
            Monitor.Exit(_events);

            // Wait for the event
            ev.WaitOne();

            // Get most recent event
            Monitor.Enter(_events);
            // After waking, this reads the latest stored event, which may be newer than the event
            // that set the handle.
            if (_jobEvents.ContainsKey(jobId))
                e = _jobEvents[jobId];
            Monitor.Exit(_events);

            // With throwIfError false, the event is returned unchanged whatever its state.
            if (!throwIfError)
                return e;

            // Only the Faulted state counts as failure. The event is attached to the exception so
            // the caller can inspect state, message and error information.
            if (e.JobHasFailed)
            {
                var ex = new TaskExecutionException("Job has failed");
                ex.ExecutionEvent = e;
                throw ex;
            }
            return e;
        }

        private void _OnTaskExecutionEvent(TaskExecutionEvent e)
        {
            Monitor.Enter(_events);

            // Replaces the previous event for the job, so only the newest one is kept.
            if (!_jobEvents.ContainsKey(e.JobId))
                _jobEvents.Add(e.JobId, e);
            else
                _jobEvents[e.JobId] = e;

            // A handle created for a job nobody waits on yet starts signaled. The first
            // WaitForEvent then returns at once with the stored event instead of blocking until
            // the next one.
            if (_events.ContainsKey(e.JobId))
                _events[e.JobId].Set();
            else
                _events.Add(e.JobId, new AutoResetEvent(true));

            Monitor.Exit(_events);
        }
    }
}
