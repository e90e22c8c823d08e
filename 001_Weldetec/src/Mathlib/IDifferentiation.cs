/*
 * Declares a differentiator that returns the derivative of Func at x, using a settable StepSize.
 */
using System;

namespace Weldetec.Mathlib
{
	public interface IDifferentiation
	{
		double StepSize { get; set; }

		Func<double,double> Func { get; set; }

		double Df(double x);
	}
}
