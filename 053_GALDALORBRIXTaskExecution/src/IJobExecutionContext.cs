using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Extends the base execution context with the job being run and the connection back to the
  /// service.
  /// </summary>
  public interface IJobExecutionContext : IExecutionContext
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
