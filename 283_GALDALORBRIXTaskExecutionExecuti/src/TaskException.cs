/*
 * Application exception that records the task and scope in which a failure happened, along with
 * the message and inner exception, all set once by the constructor.
 */
using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    public class TaskException : ApplicationException
    {
        public IExecutableTask Task { get; private set; }
        public IScope Scope { get; private set; }

        public TaskException(IExecutableTask task, IScope scope,  string msg, Exception innerException)
            : base(msg, innerException)
        {
            this.Task = task;
            this.Scope = scope;
        }

       
    }

}
