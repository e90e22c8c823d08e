using System;
using Weldetec.Framework;

namespace Weldetec.Mathlib
{
	/// <summary>Methods for computing the incomplete gamma function (using the series expansion or as a continued fraction) and its inverse. Algorithms adapted from Numerical Recipes in C</summary>
	public static class Gamma
	{
		/// <summary>
		/// Lanczos coefficients used by gammln.
		/// </summary>
		private static double[] cof = new double[]{76.18009172947146, -86.50532032941678,
24.01409824083091, -1.231739572450155, 0.001208650973866179, -0.000005395239384953};
		private const int ITMAX = 100;
		private const double EPS = 3.0e-7;
		private const double FPMIN = -1.7976931348623157E+308;

		/// <summary>Evaluates the lower incomplete gamma function.</summary>
		/// <param name="a">The integration constant</param>
		/// <param name="x">The upper limit of the lower incomplete gamma</param>
		/// <returns>The lower incomplete gamma function evaluated at a, x</returns>
		public static double P(double a, double x)
		{
			double gln, gamser;
			if (x < 0.0 || a <= 0.0)
				throw new ArgumentException("Invalid arguments in function Gamma.P");
			// The series converges fast for x < a + 1; otherwise the continued fraction is used
			// and the result complemented.
			if (x < (a + 1.0))
			{
				gser(a, x, out gamser, out gln);
				return gamser;
			}
			else
			{
				double gammcf;
				gcf(a, x, out gammcf, out gln);
				return 1.0 - gammcf;
			}
		}

		/// <summary>Evaluates the upper incomplete gamma function.</summary>
		/// <param name="a">The integration constant</param>
		/// <param name="x">The lower limit of the upper incomplete gamma</param>
		/// <returns>The upper incomplete gamma function evaluated at a, x</returns>
		public static double Q(double a, double x)
		{
			double gln, gamser;
			if (x < 0.0 || a <= 0.0)
				throw new ArgumentException("Invalid arguments in function Gamma.Q");
			if (x < (a + 1.0))
			{
				gser(a, x, out gamser, out gln);
				return 1.0 - gamser;
			}
			else
			{
				double gammcf;
				gcf(a, x, out gammcf, out gln);
				return gammcf;
			}
		}

		private static void gser(double a, double x, out double gamser, out double gln)
		{
			gln = gammln(a);
			if (x <= 0.0)
			{
				if (x < 0.0)
					throw new WeldetecException("x less than 0 in routine gser");
				gamser = 0.0;
				return;
			}
			else
			{
				double sum, del, ap;
				int n;
				ap = a;
				// Series term start: 1/a, each later term multiplied by x/(a+n).
				del = sum = 1.0 / a;
				for (n = 1; n <= ITMAX; n++)
				{
					++ap;
					del *= x / ap;
					sum += del;
					if (Math.Abs(del) < Math.Abs(sum) * EPS)
					{
						gamser = (sum * exp(-x + (a * Math.Log(x)) - (gln)));
						return;
					}
				}
				throw new WeldetecException("a too large, ITMAX too small in routine gser");
			}
		}

		private static void gcf(double a, double x, out double gammcf, out double gln)
		{
			gln = gammln(a);
			double b = (x + 1.0 - a);
			double c = double.MaxValue;
			double d = 1.0 / b;

			double h = d;
			for (int i = 1; i <= ITMAX; i++)
			{
				double an = -i * (i - a);
				b += 2.0;
				d = an * d + b;
				if (Math.Abs(d) < FPMIN) d = FPMIN;

				c = b + an / c;
				if (Math.Abs(c) < FPMIN) c = FPMIN;

				d = 1.0 / d;
				double del = d * c;
				h *= del;
				// After ITMAX iterations without convergence the last h is used without an error.
				if (Math.Abs(del - 1.0) < EPS) break;
			}
			gammcf = exp(-x + (a * Math.Log(x)) - (gln)) * h;
		}

		private static double gammln(double xx)
		{
			double x, y, tmp, ser;
			int j;
			y = x = xx;
			tmp = x + 5.5;
			// Lanczos approximation of ln Γ(xx), valid for xx > 0.
			tmp -= (x + .5) * Math.Log(tmp);
			ser = 1.000000000190015;
			for (j = 0; j <= 5; j++)
			{
				ser += cof[j] / ++y;
			}
			return -tmp + Math.Log(2.5066282746310007 * ser / x);
		}

		private static double exp(double x)
		{
			double res = Math.Exp(x);
			return res;
		}
	}
}
