namespace GALDALOR.Sesam.Converters.ProgressReporting
{
    /// <summary>
    /// Classes implementing this interface will report progress from one or several tasks
    /// </summary>
    public interface IProgressListener
    {
        /// <summary>
        /// Implementations of long tasks should check this flag between steps and call AbortTask
        /// when it returns true.
        /// </summary>
        bool CancelRequested { get; }

        /// <summary>
        /// Starts a new task.
        /// </summary>
        /// <param name="taskMessage">The task message.</param>
        /// <param name="maxProgress">The maximum progress value for this task.</param>
        void StartTask(string taskMessage, int maxProgress);

        /// <summary>
        /// Call this method if a <see cref="P:CancelRequested" /> return true, or an exception has been thrown while executing the task.
        /// Calling this method will notify the listener that the process has been aborted.
        /// </summary>
        void AbortTask();

        /// <summary>
        /// Reports progress together with extra text; the value is meant to lie between zero and
        /// the maxProgress given to StartTask.
        /// </summary>
        void UpdateProgress(string suplementaryMessage, int progressValue);

        /// <summary>
        /// Report progress
        /// </summary>
        /// <param name="progressValue"></param>
        void UpdateProgress(int progressValue);

        /// <summary>
        /// Report that current task is now finished
        /// </summary>
        void FinishTask();


    }
}
