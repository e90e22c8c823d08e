/*
 * Holds one shared TraceSwitch. Workflow code checks its levels, such as
 * Tracing.Operation.TraceError, before writing trace lines.
 */
using System.Diagnostics;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Summary description for Tracing.
	/// </summary>
	internal class Tracing
	{
		public Tracing()
		{
		}

		#region Defining Trace Switches

		#region Operation
		internal static readonly TraceSwitch Operation = new TraceSwitch("GALDALOR.BRIX.Workflow.Operation",
			"Trace operations in the Workflow business layer.");
		#endregion

		#endregion
	}
}
