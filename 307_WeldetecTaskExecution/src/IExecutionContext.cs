using System.Collections.Generic;

namespace Weldetec.TaskExecution
{
    public interface IContextVariable
    {
        string Name { get; }

        object Value { get; set; }
    }

    /// <summary>
    /// Combines the progress one task reports into the progress of the whole execution.
    /// </summary>
    public interface IExecutionProgressAggregator
    {
        double SetProgressAndCompute(ITask task, double progress, string message);
    }

    /// <summary>
    /// Variables a task reads and writes. A context nests inside its outer context: a name not held
    /// here is looked up outwards.
    /// </summary>
    public interface IExecutionContext
    {
        object this[string varName] { get; set; }

        /// <summary>
        /// The variables held by this context only, not those of outer contexts.
        /// </summary>
        IList<IContextVariable> Variables { get; }

        bool HasVariable(string varName);

        IExecutionProgressAggregator ProgressAggregator { get; set; }

        /// <summary>
        /// The object the context was derived for.
        /// </summary>
        object This { get; }

        void SetProgressAndCompute(ITask task, double progress, string msg);

        /// <summary>
        /// Throws when the execution is aborted and blocks while it is suspended.
        /// </summary>
        void CheckIfSuspendOrAbort();

        IExecutionContext OuterContext { get; }

        IExecutionContext RootContext { get; }

        bool IsExecuting { get; }

        void Clear();
    }

    public interface ITaskExecutionControl
    {
        void AbortTaskExecution();

        void SuspendTaskExecution();

        void ResumeTaskExecution();

        /// <summary>
        /// id "B" breaks before the task runs, "E" after it has run.
        /// </summary>
        void AddBreakpoint(string taskId, string id);

        void RemoveBreakpoint(string taskId, string id);
    }

    public interface ITaskContextCoordination
    {
        void ExitIfJobIsAborted();

        void WaitIfJobIsSuspended();
    }
}
