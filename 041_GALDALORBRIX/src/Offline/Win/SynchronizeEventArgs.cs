using System;

namespace GALDALOR.BRIX.Offline.Win
{
  /// <summary>
  /// Tells that a synchronize run ended; Exception is the error that stopped it, or null.
  /// </summary>
  public class SynchronizeEventArgs : EventArgs
  {
    public SynchronizeEventArgs(Exception exception)
    {
      Exception = exception;
    }

    public Exception Exception { get; }
  }
}
