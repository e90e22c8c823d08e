/*
 * Delegate type for a callback that receives one error message string.
 */
namespace GALDALOR.BRIX.Basis
{
	public delegate void ErrorReporter(string message);
}
