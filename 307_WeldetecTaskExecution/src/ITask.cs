using System;

namespace Weldetec.TaskExecution
{
    /// <summary>
    /// Kinds of progress event a task reports. The order matches
    /// GALDALOR.BRIX.TaskExecution.ExecutionModel.TaskProgressEventType, which callers cast to.
    /// </summary>
    public enum ProgressEventType
    {
        TaskStarted,
        TaskProgress,
        TaskCompleted,
        TaskAborted,
        TaskSuspended,
        TaskResumed,
        TaskBreaked,
        TaskFaulted,
    }

    public delegate void TaskExecutionProgressNotification(ITask task, IExecutionContext context, ProgressEventType eventType, double progress, string message);

    public interface ITask
    {
        string Name { get; }

        Guid Oid { get; }

        void Execute(IExecutionContext context);

        /// <summary>
        /// Registers a callback for the progress events of this task run in the given context and
        /// of the tasks run in contexts derived from it.
        /// </summary>
        void NotifyProgress(TaskExecutionProgressNotification callback, IExecutionContext context);

        /// <summary>
        /// Whether the task itself holds a variable of that name; a task context looks there
        /// before the members of "this".
        /// </summary>
        bool HasTaskVariable(string varName);

        object GetTaskVariable(string varName);
    }

    /// <summary>
    /// Data handed to a task; the context it was bound to is kept for derived contexts.
    /// </summary>
    public interface ITaskData
    {
        [Obsolete("The context is bound by the context that derives it")]
        IExecutionContext TaskContext { get; set; }
    }

    /// <summary>
    /// Map of the variables a task reads and writes.
    /// </summary>
    public interface ITaskMap
    {
    }
}
