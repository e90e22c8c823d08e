/*
 * Normal distribution with a given mean and standard deviation, computing cumulative probability
 * through Erf and its inverse through InvErf.
 */
using System;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public class NormalDistribution : IProbabilityDistribution
	{
		double _mean;
		double _std;
		double _var;
		double _factor;
		static double _sqrt2 = Math.Sqrt(2);
		static double _sqrt2pi = Math.Sqrt(2 * Math.PI);

		public NormalDistribution(double mean, double stdev)
		{
			_mean = mean;
			_std = stdev;
			_var = _std*_std;
			// Precomputes the density's leading factor; stdev must be nonzero.
			_factor = 1/(_std*_sqrt2pi);
		}

		#region IProbabilityDistribution implementation

		public double Mean
		{
			get { return _mean; }
		}

		public double StdDev
		{
			get { return _std; }
		}

		public double Density(double x)
		{
			double r = x-_mean;
			double y = _factor * Math.Exp(-r*r / (2*_var));
			
			return y;
		}

		public double Probability(double x)
		{
			double y = 0.5*(1.0 + Statistics.Erf((x-_mean) / (_sqrt2 * _std)));
			
			return y;
		}

		public double Inverse(double p)
		{
			// Inverts the cumulative formula: p = 0.5 gives InvErf(0) = 0, so the result is the
			// mean.
			double r = _mean + _std * _sqrt2 * Statistics.InvErf (2 * p - 1);

			return r;
		}

		public double FromStandardValue(double x)
		{
			return _std * x + _mean;
		}

		public double ToStandardValue(double x)
		{
			return (x - _mean) / _std;
		}

		#endregion
	}
}
