using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Lets a test make a check point fail: once Exception is set, the next CheckException throws it
	/// and clears it.
	/// </summary>
	public static class ExceptionSimulator
	{
		public static Exception Exception { get; set; }

		public static void CheckException()
		{
			Exception simulated = Exception;
			if (simulated == null)
				return;
			Exception = null;
			throw simulated;
		}
	}
}
