/*
 * Enumerates how a value is obtained: not at all, by direct computation, or by integration.
 */
namespace Weldetec.Mathlib
{
	public enum ComputationMethod
	{
		None = 0,
		DirectComputation = 1,
		Integrate = 2
	}
}
