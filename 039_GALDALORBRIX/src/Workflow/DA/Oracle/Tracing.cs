/*
 * Two TraceSwitch instances, one for write and one for read operations, whose levels are set
 * through configuration by switch name.
 */
using System.Diagnostics;

namespace GALDALOR.BRIX.Workflow.DA.Oracle
{
	internal class Tracing
	{
		internal static readonly TraceSwitch Write = new TraceSwitch("GALDALOR.BRIX.Workflow.DA.Write", "Trace write operations in the Workflow Oracle data access layer.");
		internal static readonly TraceSwitch Read = new TraceSwitch("GALDALOR.BRIX.Workflow.DA.Read", "Trace read operations in the Workflow Oracle data access layer.");
	}
}
