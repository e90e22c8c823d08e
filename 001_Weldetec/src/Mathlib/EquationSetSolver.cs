/*
 * Declares a callback taking an x and an integration context, a solver progress callback, and FDf,
 * which pairs a function value with its derivative.
 */
using Weldetec.TaskExecution;

namespace Weldetec.Mathlib
{
	public delegate void ContextComputation(double x, IODEIntegrationContext context);

	public delegate void EquationSolverCallback(IEquationSetSolver solver, int iterationNumber, double[] root, double[] fval,
			double fError, double xError );

	public struct FDf
	{
		public double F;
		public double Df;
	}
}
