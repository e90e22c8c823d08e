/*
 * Integrates f by refining trapezoid estimates until two successive levels differ by less than EPS
 * relative to the older one, checked only after level five; JMAX levels without that throws.
 */
using System;
using Weldetec.Framework;

namespace Weldetec.Integrator
{
	///<summary>This Integrator type implements the trapezoidal integration method.</summary>
	public class TrapezoidalIntegrator : BaseIntegrator, Weldetec.MathInterface.IIterativeFunctionIntegrator
	{
		/// <summary>
		/// Declared here, this tolerance is the one the test below uses rather than any inherited
		/// EPS.
		/// </summary>
		private const double EPS = 1e-5;
		private const int JMAX = 20;

		public double Integrate(Func<double, double> f, double a, double b)
		{
			double newResult;
			double oldResult = 0;
			for (int i = 1; i <= JMAX; i++)
			{
				newResult = Trapezoid(f, a, b, i);
				if(i > 5) {
					if(Math.Abs(newResult - oldResult) < EPS*Math.Abs(oldResult) || (newResult==0.0 && oldResult == 0.0))
						return newResult;
				}
				oldResult = newResult;
			}
			throw new WeldetecException("Too many stpes in routine TrapezoidalIntegrator.Integrate");
		}
	}
}
