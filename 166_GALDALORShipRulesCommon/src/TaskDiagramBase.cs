/*
 * Static hooks that generated task diagrams call around each task, plus a row-count helper for
 * HDF5 tables. When profiling is on, start and completion are reported to the shared GlobalService
 * as task status events; otherwise the task id is matched against the service's debug-break lists,
 * an optional break condition is evaluated, and a debugger is launched. GlobalService must be
 * assigned before these hooks run with profiling enabled.
 */
using System;
using System.Diagnostics;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.TaskExecution;
using System.Runtime.InteropServices;



namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// This class is an utility class for performing generic functions in a task review diagram
    /// </summary>
    public class TaskDiagramBase
    {
        /// <summary>
        /// Shared by all callers; the profiling branches dereference it without a null check.
        /// </summary>
        public static RuleService GlobalService { get; set; }

        public static TestManager Test { get; set; }

        /// <summary>
        /// Returns the number of rows of data in the hdf5 table
        /// </summary>
        public static int GetHDF5RowCount(string hdf5FileName, string hdf5Group, string hdf5Table)
        {
            return ReadHDF5.NumberOfRows(hdf5FileName, hdf5Group, hdf5Table);
        }
        public static void UseContextVariable(string variableName, string variableType, string inOut)
        {
        }
        public static bool TaskStarted(string taskID)
        {
            bool result = false;
            // Profiling and debug breaks are exclusive: with profiling on, the break list is not
            // consulted and the method returns false.
            if (TaskReference.DoProfiling)
            {
                TaskExecutionEvent progressEvent = NewProgressEvent(new Guid(taskID), TaskProgressEventType.TaskStarted);
                GlobalService.NotifyTaskExecutionEvent(progressEvent);
            }
            else if (GlobalService != null && GlobalService.TaskListDebugBreak.Count > 0)
            {
                // taskID must be a Guid string, otherwise new Guid throws FormatException; it is
                // parsed again for each list entry compared.
                TaskReference taskRef = GlobalService.TaskListDebugBreak.Find(reference => reference.Task.Oid == new Guid(taskID));
                if (taskRef != null)
                {
                    result = true;
                    string breakCondition;
                    if (taskRef.TryGetBreakCondition(out breakCondition))
                    {
                        // Without a condition the result stays true; with one, the condition
                        // decides the result, but the debugger launch below happens either way.
                        result = GlobalService.EvaluateCondition(breakCondition, true, GlobalService.TaskExecutionContext as IContext);
                    }
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                }
            }
            return result;
        }
        /// <summary>
        /// Same logic as TaskStarted, but checked against the list of breaks set on task
        /// completion.
        /// </summary>
        public static bool TaskCompleted(string taskID)
        {
            bool result = false;
            if (TaskReference.DoProfiling)
            {
                TaskExecutionEvent progressEvent = NewProgressEvent(new Guid(taskID), TaskProgressEventType.TaskCompleted);
                GlobalService.NotifyTaskExecutionEvent(progressEvent);
            }

            else if (GlobalService != null && GlobalService.TaskListDebugBreakCompleted.Count > 0)
            {
                TaskReference taskRef = GlobalService.TaskListDebugBreakCompleted.Find(reference => reference.Task.Oid == new Guid(taskID));
                if (taskRef != null)
                {
                    result = true;
                    string breakCondition;
                    if (taskRef.TryGetBreakCondition(out breakCondition))
                    {
                        result = GlobalService.EvaluateCondition(breakCondition, true, GlobalService.TaskExecutionContext as IContext);
                    }
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                }
            }
            return result;
        }
        /// <summary>
        /// Builds an Executing-state task status event tagged with the task id and the start or
        /// completion progress type.
        /// </summary>
        private static TaskExecutionEvent NewProgressEvent(Guid taskID, TaskProgressEventType progress)
        {
            TaskExecutionEvent taskExecutionEvent = new TaskExecutionEvent();
            taskExecutionEvent.EventType = TaskExecutionEventType.TaskStatus;
            taskExecutionEvent.JobState = TaskExecutionJobState.Executing;
            taskExecutionEvent.TaskStatusEvent = new TaskStatus();
            taskExecutionEvent.TaskStatusEvent.TaskId = taskID;
            taskExecutionEvent.TaskStatusEvent.EventType = progress;
            return taskExecutionEvent;
        }
    }
}
