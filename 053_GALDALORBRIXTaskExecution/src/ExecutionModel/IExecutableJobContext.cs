using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
  /// <summary>
  /// Represents an executable context to be used by a TaskExecutionJob.
  /// </summary>
  public interface IExecutableJobContext
  {
    /// <summary>
    /// Gets or sets the task execution job.
    /// </summary>
    TaskExecutionJob Job { get; set; }

    /// <summary>
    /// Gets the task execution service, monitor, and controller interface.
    /// </summary>
    /// <value>The task execution service, monitor, and controller interface.</value>
    ITaskExecutionMonitorAndControl Connection { get; }
  }
}
