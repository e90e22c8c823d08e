namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Used to check for thread activities (Suspend/Resume/Abort)
    /// </summary>
    public interface IControlEventCoordination
    {
        /// <summary>
        /// Checks if and waits for or aborts, the current task if required
        /// </summary>
        void CheckIfSuspendOrAbort();
        
        /// <summary>
        /// Exits the thread if the current task is aborted
        /// </summary>
        void ExitIfJobIsAborted();
        
        /// <summary>
        /// Suspends the thread if the task is requested to be suspended
        /// </summary>
        void WaitIfJobIsSuspended();
    }

}
