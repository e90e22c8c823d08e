using System.ServiceModel;
using Weldetec.TaskExecution;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Represents the public interface for the task execution event service.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=3.1" />
  [ServiceContract]
  public interface ITaskExecutionEvent
  {
    /// <summary>
    /// One way, so the sender neither waits for nor sees failures in the event handler.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void NotifyEvent(TaskExecutionEvent e);
  }
}
