using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Base interface for all executable tasks
    /// </summary>
    public interface IExecutableTask
    {
        /// <summary>
        /// Executes a task
        /// </summary>
        /// <param name="scope">The scope in which to execute the task.</param>
        /// <param name="context">The execution context for the task.</param>
        void Execute(IScope scope, object context);

    }

    /// <summary>
    /// Interface for all typed, executable tasks
    /// </summary>
    public interface IExecutableTask<TData> : IExecutableTask
    {
        /// <summary>
        /// Executes a task
        /// </summary>
        /// <param name="scope">The scope in which to execute the task.</param>
        /// <param name="context">The execution context for the task.</param>
        void Execute(IScope scope, TData context);
    }

    /// <summary>
    /// Indicates that this aggregate task contains other tasks within it.
    /// </summary>
    public interface ICompositeExecutableTask
    {
        /// <summary>
        /// Gets the collection of sub tasks.
        /// </summary>
        IList<IExecutableTask> SubTasks { get; }
    }

    /// <summary>
    /// Provides visibility on a scoped task hierarchy.
    /// </summary>
    public interface IExecutableTaskHierarchy
    {
        /// <summary>
        /// Returns the root task in the task hierarchy.
        /// </summary>
        IExecutableTask RootExecutableTask { get; }

        /// <summary>
        /// The parent task in the task hierarchy, if there is one.
        /// </summary>
        IExecutableTask ParentExecutableTask { get; }
    }

    /// <summary>
    /// This is internal, so only this assembly can post raw events through it.
    /// </summary>
    internal interface IExecutableTaskEventNotification
    {
        /// <summary>
        /// The arguments match TaskProgressNotification except for the task, which is the
        /// implementer itself.
        /// </summary>
        void PostEvent( object context, 
            TaskProgressEventType eventType, 
            double progress, 
            string message, 
            object attachment );
    }

    /// <summary>
    /// This is the subscription side of task events: callbacks for every task, callbacks filtered
    /// by context, and TaskStatusChanged.
    /// </summary>
    public interface IExecutableTaskMonitorAndControl
    {
        /// <summary>
        /// Registers a callback for progress messages.
        /// </summary>
        /// <param name="callback">The callback method for progress notifications.</param>
        void NotifyProgress(TaskProgressNotification callback);

        /// <summary>
        /// Registers a callback for progress messages that only applies for the context object specified.
        /// </summary>
        /// <param name="callback">The callback method for progress notifications.</param>
        /// <param name="context">The context in which to watch for progress events.</param>
        void NotifyProgress(TaskProgressNotification callback, object context);

        /// <summary>
        /// Event raised when the status of the task has changed
        /// </summary>
        event Action<TaskStatusEvent> TaskStatusChanged;

    }

}
