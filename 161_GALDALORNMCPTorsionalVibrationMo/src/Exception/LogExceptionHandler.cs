/*
 * Reports an exception through BxLog.LogException under the component's fixed category name,
 * passing the message, the exception, the current OS user name and one trace switch shared by all
 * instances of the type.
 */
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Exception
{
	public class LogExceptionHandler : INmcpExceptionHandler
	{
		private static readonly System.Diagnostics.TraceSwitch _traceSwitch =
			new System.Diagnostics.TraceSwitch("GALDALOR.NMCP.TorsionalVibration.Model", "Error tracing for GALDALOR components");

		public void Handle(NmcpException ex)
		{
			BxLog.LogException(
				"GALDALOR.NMCP.TorsionalVibration.Model",
				ex.Message,
				ex,
				System.Environment.UserName,
				_traceSwitch,
				true);
		}
	}
}
