/*
 * Exception types for task execution; the base type can carry the TaskExecutionEvent tied to the
 * failure, and the fatal subtype can be caught separately.
 */
using System;

namespace GALDALOR.BRIX.TaskExecution
{
    public class TaskExecutionException : ApplicationException
    {
        public TaskExecutionException(string msg) : base(msg) 
        {}

        public TaskExecutionEvent ExecutionEvent { get; set; }
    }

    public class FatalTaskExecutionException : TaskExecutionException
    {
        public FatalTaskExecutionException(string msg) : base(msg) 
        {}
    }
}
