/*
 * Names three connection transports: Tcp, Ipc and Http.
 */
namespace GALDALOR.BRIX.TaskExecution
{
  public enum ConnectionType 
  { 
    Tcp, 
    Ipc,
    Http
  }
}
