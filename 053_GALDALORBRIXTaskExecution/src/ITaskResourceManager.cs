/*
 * Declares a WCF service contract for registering task processors, one at a time or as an array,
 * and unregistering one by its string id.
 */
using System.ServiceModel;
using System;

namespace GALDALOR.BRIX.TaskExecution
{
  [ServiceContract]
  public interface ITaskResourceManager
  {
    [OperationContract]
    void RegisterTaskProcessor(TaskProcessorInfo processorInfo);

    [OperationContract]
    void RegisterTaskProcessors(TaskProcessorInfo[] processorInfo);

    [OperationContract]
    void UnregisterTaskProcessor(String processorId);
  }
}
