using System.Diagnostics;

namespace GALDALOR.Commons.ModelCore
{
  /// <summary>
  /// Wrapper that writes trace messages to the debug output.
  /// </summary>
  internal sealed class Trace
  {
    /// <summary>
    /// Sent to debug output only.
    /// </summary>
    public static void WriteLine(string message)
    {
      System.Diagnostics.Debug.WriteLine(message);
    }

    public static void WriteLine(string formatString, params object[] args)
    {
      System.Diagnostics.Debug.WriteLine(formatString, args);
    }
  }
}
