/*
 * Client-side WCF proxy that forwards every task execution operation to the channel that
 * ClientBase builds from configuration or from a binding and address. Most methods pass their
 * arguments straight through and return the service's result unchanged. TakeJobFromQueue is
 * different in two ways. First, it attaches a RequestOrigin header naming this machine and
 * process, so the service can record which processor took the job. Second, it logs any failure and
 * rethrows it as an ApplicationException. Terminate logs failures instead of rethrowing them, so
 * shutdown can continue.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution.Client;


namespace GALDALOR.BRIX.TaskExecution.Client
{
    /// <summary>
    /// This class works as a proxy to TaskExecutionService for consumers of that service
    /// That consumers may here be:
    ///     - A wcf client
    ///     - A task processing service
    /// </summary>
    internal class TaskExecutionServiceProxy : ClientBase<ITaskExecutionService>, ITaskExecutionService
    {
        /// <summary>
        /// Each constructor only hands its arguments to ClientBase, which resolves the endpoint by
        /// configuration name or from the given binding and address; the proxy keeps no state of
        /// its own.
        /// </summary>
        public TaskExecutionServiceProxy()
            : base()
        {
        }
        
        public TaskExecutionServiceProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public TaskExecutionServiceProxy(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionServiceProxy(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        #region ITaskExecutionService Members

        /// <summary>
        /// The service side returns the JobId already carried by the job, not a newly generated
        /// one.
        /// </summary>
        public Guid QueueJob(TaskExecutionJob job, int priority, bool logEvents)
        {
            return Channel.QueueJob(job, priority, logEvents);
        }

        public void UnqueueTask(Guid jobId)
        {
            Channel.UnqueueTask(jobId);
        }

        /// <summary>
        /// A null result, which the service returns when its queue yields no job, is passed back
        /// unchanged.
        /// </summary>
        public TaskExecutionJob TakeJobFromQueue()
        {
            TaskExecutionJob job = null;

            try
            {
                // The header has to be added before the call, because it is placed in the
                // operation context scope whose outgoing headers are sent with the next message on
                // this channel.
                _AddRequestHeaders();
                job = Channel.TakeJobFromQueue();
            }
            catch (Exception ex)
            {
                // The inner message is appended when present, otherwise the details part is empty,
                // e.g. "Unable to take job from queue: timeout. Details: ".
                string innerError = ex.InnerException != null ? ex.InnerException.Message : "";
                string msg = string.Format("Unable to take job from queue: {0}. Details: {1}", ex.Message, innerError);
                Log.Error(msg);
                // The original exception is kept as the inner exception, so callers catch one
                // exception type for any failure here without losing the cause.
                throw new ApplicationException(msg, ex);
            }

            return job;
        }

        public void Checkin(TaskExecutionJob job, TaskExecutionJobState nextState, string message)
        {
            Channel.Checkin(job, nextState, message);
        }

        public void PostMessage(TaskExecutionEvent e)
        {
            Channel.PostMessage(e);
        }

        public void Suspend(Guid jobId)
        {
            Channel.Suspend(jobId);
        }

        public void Resume(Guid jobId)
        {
            Channel.Resume(jobId);
        }

        public void Abort(Guid jobId)
        {
            Channel.Abort(jobId);
        }

        public void Complete(Guid jobId)
        {
            Channel.Complete(jobId);
        }

        public TaskExecutionJob[] GetPendingJobs()
        {
            return Channel.GetPendingJobs();
        }

        public TaskExecutionJob[] GetExecutingJobs()
        {
            return Channel.GetExecutingJobs();
        }

        public TaskExecutionJob[] GetSuspendedJobs()
        {
            return Channel.GetSuspendedJobs();
        }

        public TaskExecutionJob[] GetAbortedJobs()
        {
            return Channel.GetAbortedJobs();
        }

        public TaskExecutionJob[] GetCompletedJobs()
        {
            return Channel.GetCompletedJobs();
        }

        public TaskExecutionJob[] GetAllJobs()
        {
            return Channel.GetAllJobs();
        }

        /// <summary>
        /// Returns null when the service has no job with this id.
        /// </summary>
        public TaskExecutionJob GetJob(Guid jobId)
        {
            TaskExecutionJob job = null;

            job = Channel.GetJob(jobId);

            return job;
        }

        public TaskExecutionJobState GetJobState(Guid jobId)
        {
            return Channel.GetJobState(jobId);
        }

        /// <summary>
        /// Errors are logged and not rethrown, so a caller that is shutting down is not stopped by
        /// a failing Terminate call.
        /// </summary>
        public void Terminate()
        {
            try
            {
                Channel.Terminate();
            }
            catch (Exception ex)
            {
                string msg = string.Format("Warning: An error was thrown while terminating the service: {0}", ex.Message);
                Log.Error(msg);
            }
        }

        #endregion

        /// <summary>
        /// Sits outside the contract region but forwards in the same way; the service empties its
        /// job queue.
        /// </summary>
        public void Flush()
        {
            Channel.Flush();
        }

        /// <summary>
        /// The new OperationContextScope, bound to this proxy's InnerChannel, becomes
        /// OperationContext.Current on this thread, so the header added below travels with the next
        /// outgoing call.
        /// </summary>
        private void _AddRequestHeaders()
        {
            OperationContextScope scope = new OperationContextScope(InnerChannel);

            if (OperationContext.Current != null)
            {
                string machineName = System.Environment.MachineName;
                string appName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                // For example, machine "NODE1" running process "taskhost" gives the sender
                // "NODE1/taskhost".
                string sender = string.Format("{0}/{1}", machineName, appName);
                MessageHeader<string> customHeader = new MessageHeader<string>(sender);
                // The header name and namespace must match the ones the service searches for in
                // _GetRequester; otherwise the requester stays empty and the job's Processor is
                // not set.
                var untypedHeader = customHeader.GetUntypedHeader("RequestOrigin", "http://taskexecution.example/TaskExecution");
                OperationContext.Current.OutgoingMessageHeaders.Add(untypedHeader);
            }
        }
    }
}
