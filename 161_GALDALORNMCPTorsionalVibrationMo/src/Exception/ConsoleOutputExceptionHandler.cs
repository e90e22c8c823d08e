/*
 * Reports an exception by writing a fixed header line and then its message to standard output.
 */
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Exception
{
	public class ConsoleOutputExceptionHandler : INmcpExceptionHandler
	{
		public void Handle(NmcpException ex)
		{
			System.Console.WriteLine("An exception occurs:");
			System.Console.WriteLine(ex.Message);
		}
	}
}
