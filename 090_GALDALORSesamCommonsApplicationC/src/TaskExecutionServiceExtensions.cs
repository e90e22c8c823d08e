/*
 * Adds three helpers to a task execution service: a generic ExecuteTask overload that passes the
 * completion context back to the caller as T, an async abort of every activity not yet stopped,
 * and a blocking wait until every activity reports stopped.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class TaskExecutionServiceExtensions
    {
        public static IActivity ExecuteTask<T>(
            this ITaskExecutionService taskExecutionService,
            IConcept owner,
            IExecutableTask workTask,
            T context,
            Action<T> completedAction = null,
            Action<FaultedEventArgs> faultedAction = null, 
            Action abortedAction = null,
            Action<Activity> progressNotification = null,
            int priority = 1)
            where T : class
        {
            // The wrapper lambda casts its argument to T, which assumes the service hands back an
            // object of type T.
            return taskExecutionService.ExecuteTask(
                owner,
                workTask,
                context,
                c =>
                {
                    // With no completion callback, completion is simply ignored.
                    if (completedAction != null)
                    {
                        completedAction((T)c);
                    }
                },
                faultedAction,
                abortedAction,
                progressNotification, priority);
        }

        public static async Task AbortRunningActivitiesAsync(this ITaskExecutionService taskExecutionService)
        {
            // Only activities not yet stopped are aborted, and the task finishes when all their
            // aborts finish; with none running it completes at once.
            await Task.WhenAll(
                taskExecutionService.GetActivities().Where(a => !a.IsStopped()).Select(activity => activity.AbortAsync()));
        }

        public static void WaitForAllActivitiesToStop(this ITaskExecutionService taskExecutionService)
        {
            // The activity list is queried again on each pass, so this blocks the calling thread
            // every 100 ms, with no timeout.
            while (taskExecutionService.GetActivities().Any(a => !a.IsStopped()))
            {
                System.Threading.Thread.Sleep(100);
            }
        }
    }
}
