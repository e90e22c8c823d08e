using System;
using Weldetec.Framework;

namespace Weldetec.Mathlib
{
	/// <summary>Methods for computing various statistics.</summary>
	public static class Statistics
	{
		public static double Errf(double x)
		{
			return 1.0 - Errfc(x);
		}

		/// <summary>
		/// Returns complementary error function erfc(x) with fractional error everywhere less than 1.2e-7. 
		/// See Numerical Recipes p.221.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static double Errfc(double x)
		{
			double t, z, ans;
			z = Math.Abs(x);
			t = 1.0 / (1.0 + 0.5 * z);

			// Chebyshev-style fit; for negative x the symmetry erfc(-x) = 2 - erfc(x) is applied
			// below.
			ans = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 +
				t * (0.37409196 + t * (0.09678418 + t * (-0.18628806 +
				t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 +
				t * (-0.82215223 + t * 0.17087277)))))))));

			return x >= 0.0 ? ans : 2.0 - ans;
		}

		/// <summary>
		/// Evaluates the error function erf(x) using the lower incomplete gamma function.
		/// </summary>
		public static double Erf(double x)
		{
			// Uses erf(x) = P(1/2, x^2), mirrored for negative x because erf is odd.
			return x < 0.0 ? -Gamma.P(0.5, x * x) : Gamma.P(0.5, x * x);
		}

		/// <summary>
		/// Evaluates the complementary error function erfc(x) using the incomplete gamma functions.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static double Erfc(double x)
		{
			// For negative x, erfc(x) = 1 + erf(|x|).
			return x < 0.0 ? 1 + Gamma.P(0.5, x * x) : Gamma.Q(0.5, x * x);
		}

		public static double InvErf(double x)
		{
			// Closed-form approximation; x must lie strictly between -1 and 1 for the logarithm to
			// be finite.
			var a = Math.Log(1 - x * x);
			var b = 4.330746750799873 + a / 2;
			var c = -4.330746750799873 - a / 2 + Math.Sqrt(b * b - a / 0.147);

			if (x > 0)
			{
				c = Math.Sqrt(c);
			}
			else if (x < 0)
			{   // < 0
				c = -Math.Sqrt(c);
			}
			else c = 0;

			return c;
		}

		/// <summary>Shuffles the elements in an array.</summary>
		/// <param name="array">The array</param>
		public static void Shuffle<T>(T[] array)
		{
			var rng = new Random();
			var n = array.Length;

			// Fisher–Yates shuffle from the end; each element is swapped with an index in [0, n).
			while (n > 1)
			{
				int k = rng.Next(n);
				n -= 1;
				var val = array[n];
				array[n] = array[k];
				array[k] = val;
			}
		}

		/// <summary>Returns the mean for the given sample.</summary>
		/// <param name="x">The sample</param>
		/// <returns>The mean</returns>
		public static double Mean(double[] x)
		{
			int n = x.Length;
			double ex = 0;
			for (int i = 0; i < n; i++)
				ex += x[i];
			// An empty array divides by zero, giving NaN.
			ex /= n;
			return ex;
		}

		/// <summary>Returns the covariance between two samples.</summary>
		/// <param name="x">One sample</param>
		/// <param name="y">The other sample</param>
		/// <returns>The covariance</returns>
		public static double Covariance(double[] x, double[] y)
		{
			double Exy;

			double Ex2 = 0, Ex = 0, Ey = 0;
			if (x.Length != y.Length)
				ErrorHandler.Error("Statistics.Covariance: Arguments must have same dimension");
			double n = x.Length;
			for (int i = 0; i < n; i++)
			{
				Ex += x[i];
				Ey += y[i];
				// Accumulates the mean of the products, not a sum of squares; covariance is E[xy]
				// - E[x]E[y].
				Ex2 += x[i] * y[i];
			}
			Ex2 /= n;
			Ex /= n;
			Ey /= n;
			// Population form (divides by n, not n - 1).
			Exy = Ex2 - Ex * Ey;
			return Exy;
		}

		/// <summary>Gets the covariance between two point samples with known mean.</summary>
		/// <param name="x">One sample</param>
		/// <param name="y">The other sample</param>
		/// <param name="ex">The known mean of <paramref name="x"/></param>
		/// <param name="ey">The knowm mean of <paramref name="y"/></param>
		/// <returns>The computed covariance</returns>
		public static double Covariance(double[] x, double[] y, double ex, double ey)
		{
			double Exy;

			double Ex2 = 0;
			if (x.Length != y.Length)
				ErrorHandler.Error("Statistics.Covariance: Arguments must have same dimension");
			double n = x.Length;
			for (int i = 0; i < n; i++)
			{
				Ex2 += x[i] * y[i];
			}
			Ex2 /= n;
			// Uses the supplied means instead of recomputing them.
			Exy = Ex2 - ex * ey;
			return Exy;
		}

		/// <summary>Gets the standard deviation of a set of samples of a same variable.</summary>
		/// <param name="x">The samples</param>
		/// <returns>The standard deviation</returns>
		public static double StandardDeviation(double[] x)
		{
			return Math.Sqrt(Variance(x));
		}


		/// <summary>Gets the variance of a point sample. </summary>
		/// <param name="x">The samples</param>
		/// <returns>The variance</returns>
		public static double Variance(double[] x)
		{
			return Covariance(x, x);
		}


		/// <summary>Gets the variance of a point sample. </summary>
		/// <param name="x">The samples</param>
		/// <param name="ex">The mean of <paramref name="x"/></param>
		/// <returns>The computed variance</returns>
		public static double Variance(double[] x, double ex)
		{
			return Covariance(x, x, ex, ex);
		}


		/// <summary>Gets the correlation coefficient between two point samples.</summary>
		/// <param name="x">One sample</param>
		/// <param name="y">The other sample</param>
		/// <returns>The computed correlation coefficient</returns>
		public static double Correlation(double[] x, double[] y)
		{
			double n, d, r;
			n = Covariance(x, y);
			d = Variance(x);
			double dum = Variance(y);
			d *= dum;

			// Zero variance in either sample makes the result NaN or infinite.
			r = n / Math.Sqrt(d);

			return r;
		}


		/// <summary>Gets the chi square from two samples.</summary>
		/// <param name="x">One sample</param>
		/// <param name="y">The other sample</param>
		/// <param name="sigma">The one sigma uncertainties for each pair of datapoints in <paramref name="x"/> and <paramref name="y"/></param>
		/// <returns>The computed chi square</returns>
		public static double ChiSquare(double[] x, double[] y, double[] sigma)
		{
			int n = x.Length;
			double chi = 0;
			for (int i = 0; i < n; i++)
			{
				// Each sigma must be nonzero, and y and sigma must be at least as long as x.
				double dum = ((y[i] - x[i]) / sigma[i]);
				chi += dum * dum;
			}

			return chi;
		}

	}
}
