/*
 * Holds a shared trace switch gating Offline business-layer operation tracing.
 */
using System.Diagnostics;

namespace GALDALOR.BRIX.Offline
{
  internal class Tracing
  {
    /// <summary>
    /// Level is read from configuration by this name; Off if unset.
    /// </summary>
    internal static readonly TraceSwitch Operation = 
      new TraceSwitch("DNSV.BRIX.Offline.Operation",
                      "Trace operations in the Offline business layer.");
  }
}
