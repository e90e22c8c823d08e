using System.Collections.Generic;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Provides a mechanism for tracking execution of a task or hierarchy of tasks using nested scoping.
    /// </summary>
    public interface IScope : ITaskController
        , IControlEventCoordination
    {
        /// <summary>
        /// The task executing within this scope.
        /// </summary>
        IExecutableTask Task { get; set; }

        /// <summary>
        /// The execution context of the task. This property is this is the top-most, leaf
        /// context of the hierarchy (i.e. parent.CurrentContext may not be the same).
        /// </summary>
        object Context { get; }

        /// <summary>
        /// The parent scope of this scope, if any.
        /// </summary>
        IScope ParentScope { get; }

        /// <summary>
        /// The highest level scope in the hierarchy.
        /// </summary>
        IScope RootScope { get; }

        /// <summary>
        /// Gets or sets the current state of this scope.
        /// </summary>
        TaskProgressEventType State { get; set; }

        /// <summary>
        /// Gets or sets the current status of this scope.
        /// </summary>
        string Status { get; set; }

        /// <summary>
        /// Gets or sets any object attachment. For example, maybe it is an exception that
        /// has been thrown during execution or a copy of current data being operated on.
        /// </summary>
        object CurrentState { get; set; }

        /// <summary>
        /// Gets or sets the percent complete in the range [0.0, 100.0].
        /// </summary>
        double Progress { get; set; }

        /// <summary>
        /// Returns an IEnumerable of all nested scopes.
        /// </summary>
        IEnumerable<IScope> NestedScopes { get; }

        /// <summary>
        /// Returns an enumeration of all scopes from this scope, up to the root, from top to
        /// bottom. Effectively, it is the current scope and all its parents up the chain.
        /// </summary>
        IEnumerable<IScope> ScopeChain { get; }

        /// <summary>
        /// Gets the EventBehaviour mechanism. Either each scope in the chain has an event raised,
        /// or only the root scope.
        /// </summary>
        EventTriggerBehaviour EventBehaviour { get; }

        /// <summary>
        /// Indicates whether or not an event may be triggered by this scope.
        /// </summary>
        bool SuppressEvents { get; set; }

        /// <summary>
        /// Created a nested scope.
        /// </summary>
        /// <param name="task">The task to be executed in the new scope.</param>
        /// <param name="context">The execution context to the task.</param>
        /// <returns>The new, nested scope.</returns>
        IScope NestScope(IExecutableTask task, object context);

        /// <summary>
        /// Called on scope completion to recalculative the overall progress of the hierarchy
        /// </summary>
        void AggregateProgress();

        /// <summary>
        /// Updates this scope's context based on its inner state.
        /// </summary>
        void Update();

        /// <summary>
        /// Notifies the root scope that an event of a given type has occurred. 
        /// </summary>
        /// <param name="eventType">The type of progress event notification to send.</param>
        void PostEvent(TaskProgressEventType eventType);

        /// <summary>
        /// Notifies the root scope that an event of a given type has occurred, and includes an object
        /// that will be attached for further processing. 
        /// </summary>
        /// <param name="eventType">The type of progress event notification to send.</param>
        /// <param name="attachment">An object attachment for the event (e.g. exception if aborting task,
        /// the portion of data currently being operated on, etc...)</param>
        void PostEvent(TaskProgressEventType eventType, object attachment);
    }
}
