using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// An exception thrown when the exectution of an <see cref="IExecutableTask" /> is aborted by to
    /// calling the <see cref="ITaskController.Abort" />/method.
    /// </summary>
    public class ExecutableTaskAbortException : ApplicationException
    {
        /// <summary>
        /// Constructs an <see cref="ExecutableTaskAbortException"/>.
        /// </summary>
        /// <param name="msg">A message describing why the task is being aborted.</param>
        internal ExecutableTaskAbortException(string msg)
            : base(msg)
        {
        }
    }
}
