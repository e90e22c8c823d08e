/*
 * Extends the scalar integrator contract with a settable Tolerance.
 */
namespace Weldetec.MathInterface
{
	public interface IIterativeFunctionIntegrator : IFunctionIntegrator
	{
		double Tolerance { get; set; }
	}
}
