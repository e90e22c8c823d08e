namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Collections.Generic;
    using BRIX.TaskExecution.ExecutionModel;

    /// <summary>The task execution service interface.</summary>
    public interface ITaskExecutionService
    {
        /// <summary>
        /// Number of processors the service may use for running tasks; only the interface is shown
        /// here, so how it is applied is up to the implementation.
        /// </summary>
        int NumberOfProcessors { get; set; }
        /// <summary>
        /// Endpoint address used by the task execution service, a string such as a WCF endpoint;
        /// set it before starting execution if the implementation connects remotely.
        /// </summary>
        string EndPoint { get; set; }

        #region Public Methods and Operators

        /// <summary>Executes the action.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="action">The action.</param>
        /// <param name="context">The context.</param>
        /// <param name="completedAction">The completed action.</param>
        /// <param name="faultedAction">The faulted action.</param>
        /// <param name="abortedAction">The aborted action.</param>
        /// <param name="progressNotification">The progress notification.</param>
        /// <param name="priority">The priority.</param>
        /// <typeparam name="T">Provided that T is a class.</typeparam>
        /// <returns>An activity.</returns>
        Activity ExecuteAction<T>(IConcept owner, Action<IScope, T> action,
                                  T context = null,
                                  Action<T> completedAction = null, Action<FaultedEventArgs> faultedAction = null,
                                  Action abortedAction = null,
                                  Action<Activity> progressNotification = null, int priority = 1) where T : class;

        /// <summary>Executes the task.</summary>
        /// <param name="owner">The owner.</param>
        /// <param name="workTask">The work task.</param>
        /// <param name="context">The context.</param>
        /// <param name="completedAction">The completed action.</param>
        /// <param name="faultedAction">The faulted action.</param>
        /// <param name="abortedAction">The aborted action.</param>
        /// <param name="progressNotification">The progress notification.</param>
        /// <param name="priority">The priority.</param>
        /// <returns>An activity.</returns>
        IActivity ExecuteTask(IConcept owner, IExecutableTask workTask, object context,
                              Action<object> completedAction = null, Action<FaultedEventArgs> faultedAction = null,
                              Action abortedAction = null,
                              Action<Activity> progressNotification = null, int priority = 1);

        /// <summary>Gets the activities.</summary>
        /// <returns>The activities.</returns>
        IEnumerable<IActivity> GetActivities();

        #endregion
    }
}
