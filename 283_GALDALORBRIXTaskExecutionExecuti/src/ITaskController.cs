namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides a generic thread-control object to suspend or abort a task
    /// </summary>
    public interface ITaskController
    {        
        /// <summary>
        /// Indicates whether or not the task has been aborted or not.
        /// </summary>
        bool IsAborted { get; }

        /// <summary>
        /// Indicates whether or not the task has been suspended or not.
        /// </summary>
        bool IsSuspended { get; }

        /// <summary>
        /// Suspends the task
        /// </summary>
        void Suspend();

        /// <summary>
        /// Resumes the task
        /// </summary>
        void Resume();

        /// <summary>
        /// Indicates the task should be aborted.
        /// </summary>
        void Abort();
    }
}
