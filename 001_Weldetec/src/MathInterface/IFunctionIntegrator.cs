/*
 * Declares a contract for integrating a scalar function f over the interval from a to b.
 */
using System;

namespace Weldetec.MathInterface
{
	public interface IFunctionIntegrator
	{
		double Integrate(Func<double, double> f, double a, double b);
	}
}
