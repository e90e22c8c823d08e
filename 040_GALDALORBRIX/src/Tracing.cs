using System.Diagnostics;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX
{
	/// <summary>
	/// Exposes shareable Trace and Debug switches.
	/// </summary>
	internal class Tracing
	{
		/// <summary>
		/// Every member is static, so an instance is never needed.
		/// </summary>
		public Tracing()
		{
		}

		/// <summary>
		/// Gets <see cref="System.Diagnostics.TraceSwitch"/> for
		/// tracing operations.
		/// </summary>
		internal static readonly TraceSwitch Operation =
			new TraceSwitch("GALDALOR.BRIX.Components.Client"
			, "Trace operations in GALDALOR.BRIX.Components.Client.");
	}
}
