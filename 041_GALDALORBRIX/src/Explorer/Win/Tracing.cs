using System.Diagnostics;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Trace switches of the explorer client.
	/// </summary>
	internal class Tracing
	{
		internal static readonly TraceSwitch ExplorerClient = new TraceSwitch("GALDALOR.BRIX.Explorer.Win.ExplorerClient", "Trace the explorer client.");
	}
}
