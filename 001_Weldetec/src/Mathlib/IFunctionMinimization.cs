/*
 * Declares a one-dimensional minimizer over [a, b] that starts at x0, returns a double and writes
 * the minimizing x to xmin.
 */
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public interface IFunctionMinimization
	{
		double Tolerance { get; set; }

		double FindMinimum(Function f, double a, double b, double x0, out double xmin);
	}
}
