/*
 * Declares a WCF service contract for configuring a task processor, starting a given number of
 * processors, disconnecting it, and terminating it.
 */
using System.ServiceModel;

namespace GALDALOR.BRIX.TaskExecution
{
  [ServiceContract]
  public interface ITaskProcessor
  {
    [OperationContract]
    void Configure(ProcessingServiceConfiguration configuration);

    [OperationContract]
    void DisconnectTaskExecutionService();

    [OperationContract]
    void StartProcessing(int nProcessors);

    [OperationContract]
    void Terminate();
  }
}
