/*
 * Declares a solver for systems of equations given as a VectorMap, with scalar or per-component
 * tolerances on function values and arguments and a convergence criterion. It starts from x0 and
 * uses either step sizes or an explicit Jacobian.
 */
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public interface IEquationSetSolver
	{
		double ToleranceF { get; set; }

		double ToleranceX { get; set; }

		double[] FTolerances { get; set; }

		double[] XTolerances { get; set; }

		SolutionConvergenceCriterion ConvergenceCriterion { get; set; }

		bool FindRoot(VectorMap f, double[] x0, double[] steps, ref double[] root);

		bool FindRoot(VectorMap f, VectorMatrixMap jacobi, double[] x0, ref double[] root);
	}
}
