using System;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Thrown out of a task when its execution has been aborted.
    /// </summary>
    public class AbortedTaskExecutionException : Exception
    {
        public AbortedTaskExecutionException(string message, object task) : base(message)
        {
            Task = task;
        }

        public object Task { get; private set; }
    }
}
