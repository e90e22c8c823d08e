/*
 * Declares a vector minimizer that starts from initialValues and returns a position for its
 * ObjectiveFunction.
 */
using System;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{

	public interface IMinimizer
	{
		Func<double[], double> ObjectiveFunction { get; }

		double[] Minimize(double[] initialValues);

	}
}
