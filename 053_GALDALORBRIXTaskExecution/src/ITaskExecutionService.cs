/*
 * Declares the WCF service contract for the task execution service. No operation sets IsOneWay, so
 * each call, even a void one, waits for a reply, unlike ITaskExecutionEvent.NotifyEvent. The
 * operations cover queuing and unqueuing jobs, taking the next job from the queue and checking it
 * back in with a next state and message, control by job id, per-state job listings, and
 * terminating or flushing the service.
 */
using System;
using System.ServiceModel;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Represents the public interface for the task execution service. It should be implemented
  /// in WCF as a service.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=4.3" />
  [ServiceContract]
  public interface ITaskExecutionService
  {
    /// <summary>
    /// Priority is a separate parameter here, while ITaskExecutionMonitorAndControl.QueueJob has
    /// none.
    /// </summary>
    [OperationContract]
    Guid QueueJob(TaskExecutionJob job, int priority, bool logEvents);

    [OperationContract]
    void UnqueueTask(Guid jobId);

    [OperationContract]
    TaskExecutionJob TakeJobFromQueue();

    [OperationContract]
    void Checkin(TaskExecutionJob job, TaskExecutionJobState nextState, string message);

    [OperationContract]
    void PostMessage(TaskExecutionEvent e);

    [OperationContract]
    void Suspend(Guid jobId);

    [OperationContract]
    void Resume(Guid jobId);

    [OperationContract]
    void Abort(Guid jobId);

    [OperationContract]
    void Complete(Guid jobId);

    [OperationContract]
    TaskExecutionJob[] GetPendingJobs();

    [OperationContract]
    TaskExecutionJob[] GetExecutingJobs();

    [OperationContract]
    TaskExecutionJob[] GetSuspendedJobs();

    [OperationContract]
    TaskExecutionJob[] GetAbortedJobs();

    [OperationContract]
    TaskExecutionJob[] GetCompletedJobs();

    [OperationContract]
    TaskExecutionJob[] GetAllJobs();

    [OperationContract]
    TaskExecutionJob GetJob(Guid jobId);

    [OperationContract]
    TaskExecutionJobState GetJobState(Guid jobId);

    [OperationContract]
    void Terminate();

    [OperationContract]
    void Flush();
  }
}
