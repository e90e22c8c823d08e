using System;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Thrown when an internal assertion fails: a state the code does not handle.
	/// </summary>
	[Serializable]
	public class UncontrolledException : Exception
	{
		public UncontrolledException(string message) : base(message)
		{
		}
	}
}
