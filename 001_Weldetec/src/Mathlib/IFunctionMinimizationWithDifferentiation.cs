/*
 * Same contract as the plain minimizer, but it also receives the derivative df and searches [a, b]
 * from x0, writing the minimizing x to xmin.
 */
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public interface IFunctionMinimizationWithDifferentiation
	{
		double Tolerance { get; set; }

		double FindMinimum(Function f, Function df, double a, double b, double x0, out double xmin);
	}
}
