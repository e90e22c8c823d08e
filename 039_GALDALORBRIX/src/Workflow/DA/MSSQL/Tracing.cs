/*
 * Holds two shared trace switches, one for write operations and one for read operations in the
 * workflow data access layer; each takes its level from configuration under its own name.
 */
namespace GALDALOR.BRIX.Workflow.DA.MSSQL {
	/// <summary>
	/// Both switches are static and readonly, so they are created once and shared by every caller.
	/// </summary>
	internal class Tracing {
	
		/// <summary>Used to trace write operations.</summary>
		internal readonly static System.Diagnostics.TraceSwitch Write =
			new System.Diagnostics.TraceSwitch("GALDALOR.BRIX.Workflow.DA.Write",
											   "Trace write operations in the Workflow MSSQL data access layer.");

		/// <summary>Used to trace read operations.</summary>
		internal readonly static System.Diagnostics.TraceSwitch Read =
			new System.Diagnostics.TraceSwitch("GALDALOR.BRIX.Workflow.DA.Read",
											   "Trace read operations in the Workflow MSSQL data access layer.");
	}

}
