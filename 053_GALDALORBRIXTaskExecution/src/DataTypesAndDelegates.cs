using System;
using System.ServiceModel;
using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Specifies the state of task executions.
  /// </summary>
  public enum TaskExecutionJobState
  {
    /// <summary>
    /// Numeric values are explicit so the states keep the same values when serialized across the
    /// service boundary.
    /// </summary>
    None = -1,
    Created = 0,
    Pending = 1,
    Executing = 2,
    Suspended = 3,
    Completed = 4,
    /// <summary>
    /// Faulting and Aborting are transitional states before Faulted and Aborted.
    /// </summary>
    Faulting = 5,
    Faulted = 6,
    Aborting = 7,
    Aborted = 8,
  }

  /// <summary>
  /// Specifies the states of task processors.
  /// </summary>
  public enum TaskProcessorState
  {
    Idle,
    Initializing,
    Initialized,
    Executing,
    Completed,
    Faulted
  }

  /// <summary>
  /// Delegate used to notify task execution events to the client.
  /// </summary>
  public delegate void NotifyTaskExecutionEvent(TaskExecutionEvent e);

  /// <summary>
  /// Delegate used to notify task execution events to the client.
  /// </summary>
  public delegate void TaskExecutionEventCallback(TaskExecutionEvent e);

  /// <summary>
  /// Specifies the type of event transmitted from the task execution service.
  /// </summary>  
  /// <design href="04 - DESIGN.htm#API=4.3" />
  public enum TaskExecutionEventType
  {
    StateChange,
    Info,
    Warning,
    Error,
    Progress,
    TaskStatus,
    DebugEvent,
    Other
  }

  /// <summary>
  /// Defines the criteria for event filtering.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=4.3" />
  public enum TaskEventFilterCriteria
  {
    PassAllEvents,
    /// <summary>
    /// Passes only events raised by the root task of a job.
    /// </summary>
    PassRootTaskEvents
  }

  /// <summary>
  /// Defines the state of the task processors.
  /// </summary>
  public enum ProcessorState
  {
    Ready,
    Idle,
    Processing,
    Suspended,
    Terminating,
    Faulted
  }

  public enum ServiceBindingMethod
  {
    /// <summary>
    /// Chooses whether a client finds a service by its name or by the capabilities it advertises.
    /// </summary>
    BindByServiceName,
    BindByServiceCapabilities
  }

  public static class TaskExecutionServiceInformation
  {
    public const string XMLNamespace = "http://BRIX.example/TaskExecution";
    /// <summary>
    /// Name of the message header that carries where a request came from.
    /// </summary>
    public const string RequestOriginHeader = "RequestOrigin";
  }
}
