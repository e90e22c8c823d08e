/*
 * Exposes a row count from an HDF5 table and hooks for when a task starts or completes. Both hooks
 * follow one path. With profiling on, they only send a progress event through Service and return
 * false. Otherwise they look the task up in a break list on Service, evaluate its optional break
 * condition, launch the debugger if none is attached, and return whether to break.
 */
using GALDALOR.BRIX.TaskExecution;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using System;
using System.Diagnostics;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.ShipRules.Common
{
    public class GlobalObjectClass
    {
        public RuleService Service { get; set; }
        public TestManager Test { get; set; }

        public int GetHDF5RowCount(string hdf5FileName, string hdf5Group, string hdf5Table)
        {
            var n = ReadHDF5.NumberOfRows(hdf5FileName, hdf5Group, hdf5Table);
            return n;
        }
        
        public void UseContextVariable(string variableName, string variableType, string inOut)
        {
        }
        
        /// <summary>
        /// Returns true only for a task in TaskListDebugBreak whose break condition is absent or
        /// evaluates to true. The condition is evaluated with a default value of true.
        /// </summary>
        public bool TaskStarted(Guid taskID)
        {
            bool result = false;

            // Profiling takes precedence, so breakpoints are not checked while it is on. Service
            // must be set here because it is used without a null check.
            if (TaskReference.DoProfiling)
            {
                TaskExecutionEvent startEvent = NewProgressEvent(taskID, TaskProgressEventType.TaskStarted);
                Service.NotifyTaskExecutionEvent(startEvent);
                return result;
            }

            if (Service != null)
            {
                TaskReference found = Service.TaskListDebugBreak.Find( (TaskReference reference) => reference.Task.Oid == taskID);
                if (found != null)
                {
                    result = true;
                    String condition = null;
                    if (found.TryGetBreakCondition(out condition))
                        result = Service.EvaluateCondition(condition, defaultValue: true, context: Service.TaskExecutionContext as IContext);
                    // The debugger launch depends on finding a matching entry, not on the
                    // condition's result.
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors TaskStarted but uses the TaskListDebugBreakCompleted list and a TaskCompleted
        /// progress event.
        /// </summary>
        public bool TaskCompleted(Guid taskID )
        {
            bool result = false;

            if (TaskReference.DoProfiling)
            {
                TaskExecutionEvent completedEvent = NewProgressEvent(taskID, TaskProgressEventType.TaskCompleted);
                Service.NotifyTaskExecutionEvent(completedEvent);
                return result;
            }

            if (Service != null)
            {
                TaskReference found = Service.TaskListDebugBreakCompleted.Find((TaskReference reference) => reference.Task.Oid == taskID );
                if (found != null)
                {
                    result = true;
                    String condition = null;
                    if (found.TryGetBreakCondition(out condition))
                        result = Service.EvaluateCondition(condition, defaultValue: true, context: Service.TaskExecutionContext as IContext);
                    if (!Debugger.IsAttached)
                        Debugger.Launch();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an Executing progress event that carries the task id and whether the task started
        /// or completed.
        /// </summary>
        private TaskExecutionEvent NewProgressEvent(Guid taskID, TaskProgressEventType progress)
        {
            TaskExecutionEvent taskEvent = new TaskExecutionEvent();
            taskEvent.EventType = TaskExecutionEventType.Progress;
            taskEvent.JobState = TaskExecutionJobState.Executing;
            taskEvent.TaskStatusEvent = new TaskStatus();
            taskEvent.TaskStatusEvent.TaskId = taskID;
            taskEvent.TaskStatusEvent.EventType = progress;
            return taskEvent;
        }
    }
}
