using System.Diagnostics;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// This class defines various trace switches for the Workflow Client.
	/// </summary>
	class Tracing
	{
		/// <summary>
		/// Tracing the operation of the Workflow Client.
		/// </summary>
		internal static readonly TraceSwitch Operation = new TraceSwitch("GALDALOR.BRIX.Workflow.Operation", "Trace operations in the Workflow client layer.");
	}

	/// <summary>
	/// This class defines various trace switches for the Workflow Client.
	/// </summary>
	class ClientTracing
	{
		/// <summary>
		/// Tracing the operation of the Workflow Client.
		/// </summary>
		internal static readonly TraceSwitch Operation = new TraceSwitch("GALDALOR.BRIX.Workflow.Operation", "Trace operations in the Workflow client layer.");
	}
}
