/*
 * Records only that some exception arrived by setting HasException; nothing here clears it again.
 */
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Exception
{
	public class MockExceptionHandler : INmcpExceptionHandler
	{
		public void Handle(NmcpException ex)
		{
			HasException = true;
		}

		public bool HasException { get; set; }
	}
}
