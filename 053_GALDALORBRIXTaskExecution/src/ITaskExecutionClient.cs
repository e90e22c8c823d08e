using System.ServiceModel;

namespace GALDALOR.BRIX.TaskExecution
{
  /// <summary>
  /// Represents a task execution service client.
  /// </summary>
  /// <design href="04 - DESIGN.htm#API=4.3" />
  public interface ITaskExecutionClient
  {
    /// <summary>
    /// Gets the client communication state.
    /// </summary>
    /// <value>
    /// The client communication state: created, opening, open, closing, closed, or faulted.
    /// </value>
    CommunicationState ClientState { get; }
  }
}
