namespace GALDALOR.BRIX.TaskExecution.Client
{
    using Weldetec.TaskExecution;
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Diagnostics;

    internal class TaskExecutionDuplexServiceProxy : DuplexClientBase<ITaskExecutionDuplexService>, ITaskExecutionDuplexService, ITaskExecutionService
    {
        public TaskExecutionDuplexServiceProxy(ITaskExecutionEvent callbackInstance)
            :
            base((object)callbackInstance)
        {
        }

        public TaskExecutionDuplexServiceProxy(ITaskExecutionEvent callbackInstance, string endpointConfigurationName)
            :
            base((object)callbackInstance, endpointConfigurationName)
        {
        }

        public TaskExecutionDuplexServiceProxy(ITaskExecutionEvent callbackInstance, string endpointConfigurationName, string remoteAddress)
            :
            base((object)callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionDuplexServiceProxy(ITaskExecutionEvent callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            :
            base((object)callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionDuplexServiceProxy(ITaskExecutionEvent callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            :
            base((object)callbackInstance, binding, remoteAddress)
        {
        }

        public TaskExecutionDuplexServiceProxy(System.ServiceModel.InstanceContext callbackInstance)
            :
            base(callbackInstance)
        {
        }

        public TaskExecutionDuplexServiceProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName)
            :
            base(callbackInstance, endpointConfigurationName)
        {
        }

        public TaskExecutionDuplexServiceProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress)
            :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionDuplexServiceProxy(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        public TaskExecutionDuplexServiceProxy(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            :
            base(callbackInstance, binding, remoteAddress)
        {
        }

        public System.Guid QueueJob(TaskExecutionJob job, int priority, bool logEvents)
        {
            return base.Channel.QueueJob(job, priority, logEvents);
        }
        
        public void UnqueueTask(System.Guid jobId)
        {
            base.Channel.UnqueueTask(jobId);
        }
        
        public TaskExecutionJob TakeJobFromQueue()
        {
            TaskExecutionJob result = null;
            try
            {
                _AddRequestHeaders();
                result = base.Channel.TakeJobFromQueue();
            }
            catch (Exception problem)
            {
                string innerMessage = (problem.InnerException != null)
                    ? problem.InnerException.Message : "";
                string message = string.Format("Unable to take job from queue: {0}. Details: {1}",
                                               problem.Message, innerMessage);
                Log.Error(message);
                throw new ApplicationException(message, problem);
            }
            return result;
        }

        public void Checkin(TaskExecutionJob job, TaskExecutionJobState nextState, string message)
        {
            base.Channel.Checkin(job, nextState, message);
        }
        
        public void PostMessage(TaskExecutionEvent e)
        {
            base.Channel.PostMessage(e);
        }
        
        public void Suspend(System.Guid jobId)
        {
            base.Channel.Suspend(jobId);
        }
        
        public void Resume(System.Guid jobId)
        {
            base.Channel.Resume(jobId);
        }
        
        public void Abort(System.Guid jobId)
        {
            base.Channel.Abort(jobId);
        }

        public void Complete(System.Guid jobId)
        {
            base.Channel.Complete(jobId);
        }

        public TaskExecutionJob[] GetPendingJobs()
        {
            return base.Channel.GetPendingJobs();
        }

        public TaskExecutionJob[] GetExecutingJobs()
        {
            return base.Channel.GetExecutingJobs();
        }

        public TaskExecutionJob[] GetSuspendedJobs()
        {
            return base.Channel.GetSuspendedJobs();
        }

        public TaskExecutionJob[] GetAbortedJobs()
        {
            return base.Channel.GetAbortedJobs();
        }

        public TaskExecutionJob[] GetCompletedJobs()
        {
            return base.Channel.GetCompletedJobs();
        }

        public TaskExecutionJob[] GetAllJobs()
        {
            return base.Channel.GetAllJobs();
        }

        public TaskExecutionJob GetJob(System.Guid jobId)
        {
            TaskExecutionJob result = null;
            result = base.Channel.GetJob(jobId);
            return result;
        }

        public TaskExecutionJobState GetJobState(System.Guid jobId)
        {
            return base.Channel.GetJobState(jobId);
        }
        
        public void Terminate()
        {
            try
            {
                base.Channel.Terminate();
            }
            catch (Exception exception)
            {
                string msg = string.Format(
                    "Warning: An error was thrown while terminating the service: {0}", exception.Message);
                Log.Error(msg);
            }
        }
        
        public void Flush()
        {
            base.Channel.Flush();
        }

        private void _AddRequestHeaders()
        {
            OperationContextScope scope = new OperationContextScope(this.InnerChannel);
            if (OperationContext.Current != null)
            {
                var machine = System.Environment.MachineName;
                var processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                var origin = string.Format("{0}/{1}", machine, processName);
                var messageHeader = new MessageHeader<string>(origin);
                var untypedHeader = messageHeader.GetUntypedHeader("RequestOrigin", "http://brix.example/TaskExecution");
                OperationContext.Current.OutgoingMessageHeaders.Add(untypedHeader);
            }
        }
    }
}
