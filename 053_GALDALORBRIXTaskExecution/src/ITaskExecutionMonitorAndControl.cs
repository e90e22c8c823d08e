/*
 * Declares the same operations as ITaskExecution, with NewConnection returning this interface
 * instead, and adds unqueuing, checkin with a next state, completion, suspend, resume and abort by
 * job id, per-state job listings, Wait, Terminate and Flush. Its QueueJob takes no priority
 * argument, unlike ITaskExecutionService.QueueJob.
 */
using System;
using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Represents the public interface for the task execution monitor and controller service.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=4.3" />
  public interface ITaskExecutionMonitorAndControl
  {
    Guid QueueJob(TaskExecutionJob job, bool logEvents);
    Guid QueueTask(ITask task, IExecutionContext context, int priority, bool logEvents);
    void PostMessage(TaskExecutionEvent e);
    void UnqueueTask(Guid jobId);
    TaskExecutionJob TakeJobFromQueue();
    void Checkin(TaskExecutionJob job, TaskExecutionJobState nextState, string message);
    void Complete(Guid jobId);
    void Suspend(Guid jobId);
    void Resume(Guid jobId);
    void Abort(Guid jobId);
    TaskExecutionJob[] GetPendingJobs();
    TaskExecutionJob[] GetExecutingJobs();
    TaskExecutionJob[] GetSuspendedJobs();
    TaskExecutionJob[] GetAbortedJobs();
    TaskExecutionJob[] GetCompletedJobs();
    TaskExecutionJob[] GetAllJobs();
    TaskExecutionJob GetJob(Guid jobId);
    TaskExecutionJobState GetJobState(Guid jobId);
    void CloseConnection();
    ITaskExecutionMonitorAndControl NewConnection();
    /// <summary>
    /// The only member with a default argument: throwIfError is true unless the caller passes
    /// false.
    /// </summary>
    TaskExecutionEvent Wait(TaskExecutionJob job, bool throwIfError = true);
    void Terminate();
    void Flush();
  }
}
