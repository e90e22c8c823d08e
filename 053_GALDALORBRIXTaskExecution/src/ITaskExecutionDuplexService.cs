using System.ServiceModel;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// The task execution service with events sent back to the calling client.
  /// </summary>
  [ServiceContract(CallbackContract = typeof(ITaskExecutionEvent))]
  public interface ITaskExecutionDuplexService : ITaskExecutionService
  {
  }
}
