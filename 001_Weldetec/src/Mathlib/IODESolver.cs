/*
 * Declares a solver that integrates from x1 to x2 starting at ystart, driving a step-computation
 * provider and writing into a result set.
 */
using Weldetec.Integrator;

namespace Weldetec.Mathlib
{
	public interface IODESolver
	{
		void Solve(IStepComputation stepComputationProvider, IResultset resultset, double x1, double x2, double[] ystart);

		IntegrationSettings Settings { get; set; }
	}
}
