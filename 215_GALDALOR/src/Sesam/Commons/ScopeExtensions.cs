/*
 * Reports progress and status for an IScope through the progress service of its ServiceProvider.
 * Each helper calls SetProgress, which creates an indicator keyed by the scope's Id string and
 * then sets the value on it.
 */
using OBBEBEX.Sesam.Commons.ExecutionModel;
using OBBEBEX.Sesam.Commons.ExecutionModel.Task;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using System;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// Holds stateless extension methods only.
    /// </summary>
    public static class ScopeExtensions
    {
        /// <summary>
        /// Sets progress to 1 and passes no state argument.
        /// </summary>
        public static void SetCompletedState(this IScope scope, string message)
        {
            scope.SetProgress(1, message);
        }

        /// <summary>
        /// Sets progress to 1 and marks the task as Failed.
        /// </summary>
        public static void SetFaultState(this IScope scope, string message)
        {
            scope.SetProgress(1, message, TaskState.Failed);
        }

        /// <summary>
        /// A new indicator is requested on every call, so any indicator state that persists between
        /// calls lives behind the progress service.
        /// </summary>
        public static void SetProgress(this IScope scope, double progress, string message, object currentState = null)
        {
            ITaskProgress progressIndicator = scope.ServiceProvider.GetProgressService().CreateProgressIndicator(scope.Id.ToString());
            progressIndicator.SetProgress(progress, message, currentState);
        }

        /// <summary>
        /// Changes only the message and writes back the progress value the indicator reports.
        /// </summary>
        public static void SetStatus(this IScope scope, string message)
        {
            // The progress value is read from a freshly created indicator for the same Id string.
            double percentage = scope.ServiceProvider.GetProgressService().CreateProgressIndicator(scope.Id.ToString()).Progress;
            scope.SetProgress(percentage, message);
        }
    }
}
