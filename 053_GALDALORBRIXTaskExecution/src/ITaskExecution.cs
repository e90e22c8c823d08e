using System;
using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Represents the public interface for task execution service.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=4.3" />
  public interface ITaskExecution
  {
    Guid QueueJob(TaskExecutionJob job, bool logEvents);
    /// <summary>
    /// Wraps a task and context into a job at the given priority and returns its job id.
    /// </summary>
    Guid QueueTask(ITask task, IExecutionContext context, int priority, bool logEvents);
    void PostMessage(TaskExecutionEvent e);
    TaskExecutionJob[] GetPendingJobs();
    TaskExecutionJob[] GetAllJobs();
    TaskExecutionJob GetJob(Guid jobId);
    TaskExecutionJobState GetJobState(Guid jobId);
    /// <summary>
    /// NewConnection returns a separate connection, so closing this one does not affect it.
    /// </summary>
    void CloseConnection();
    ITaskExecution NewConnection();
  }
}
