/*
 * Extends vector differentiation with per-component step sizes and a pluggable scalar
 * differentiation method.
 */
namespace Weldetec.Mathlib
{
	public interface INumericalVectorDifferentiation : IVectorDifferentiation
	{
		double[] StepSizes { get; set; }

		IDifferentiation DifferentiationMethod { get; set; }

	}
}
