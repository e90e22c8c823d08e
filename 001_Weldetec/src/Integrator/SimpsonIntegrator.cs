/*
 * Integrates f by combining successive trapezoid estimates into Simpson estimates. It stops once
 * the relative change drops below EPS, checked only after level five, and throws after JMAX
 * levels.
 */
using System;
using Weldetec.Framework;

namespace Weldetec.Integrator
{
	///<summary>This integrator implements the Simpson integration algorithm.</summary>
	public class SimpsonIntegrator : BaseIntegrator, Weldetec.MathInterface.IIterativeFunctionIntegrator
	{
		private const int JMAX = 20;

		public double Integrate(Func<double, double> f, double a, double b)
		{
			double s, st;
			double ost = 0.0;
			double os = 0.0;

			for (int j = 1; j <= JMAX; j++)
			{
				st = Trapezoid(f, a, b, j);
				// (4*T_j - T_(j-1))/3 is the Simpson value; at j=1 ost is 0, so that first value
				// is never used in the test.
				s = (4.0 * st - ost) / 3.0;
				if (j > 5) { //// Avoid spurious early convergence.
					if (Math.Abs(s - os) < EPS * Math.Abs(os) || (s == 0.0 && os == 0.0))
						return s;
				}
				os = s;
				ost = st;
			}

			throw new WeldetecException("Too many stpes in routine SimpsonIntegrator.Integrate");
		}
	}
}
