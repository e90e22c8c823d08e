namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// An enumeration describing the type of event relating to the monitoring of executable tasks
    /// or task hierarchies.
    /// </summary>
    public enum TaskProgressEventType
    {
        /// <summary>
        /// The task has been started.
        /// </summary>
        TaskStarted,

        /// <summary>
        /// Some progress information on the task has been passed back for reporting.
        /// </summary>
        TaskProgress,

        /// <summary>
        /// A task has been completed.
        /// </summary>
        TaskCompleted,

        /// <summary>
        /// An attempt to cancel a task has been made.
        /// </summary>
        TaskAborted,

        /// <summary>
        /// An attempt to suspend a task has been made.
        /// </summary>
        TaskSuspended,

        /// <summary>
        /// The event that a task has been suspended and is now being resumed.
        /// </summary>
        TaskResumed,

        /// <summary>
        /// A break point for a task has been reached so execution has been halted.
        /// </summary>
        TaskBreaked, 

        /// <summary>
        /// A task encountered an error and threw an exception
        /// </summary>
        TaskFaulted,

    }

    /// <summary>
    /// A delegate for indicating progress for a task.
    /// </summary>
    /// <param name="task">The task sending the notification</param>
    /// <param name="context">The context in which the task is running.</param>
    /// <param name="eventType">The type of event to be reported</param>
    /// <param name="progress">The magnitude of the event (e.g. 40% complete)</param>
    /// <param name="message">A messag.</param>
    /// <param name="attachment">Any attachment (exception, etc.) to the event etc.</param>
    public delegate void TaskProgressNotification(object task, object context, 
        TaskProgressEventType eventType, double progress, string message, object attachment);
}
