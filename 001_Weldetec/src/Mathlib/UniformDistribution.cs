/*
 * Uniform distribution on a closed interval, with linear cumulative probability and inverse, and a
 * linear map of the interval onto [0, 1].
 */
using System;

namespace Weldetec.Mathlib
{
	public class UniformDistribution : IProbabilityDistribution
	{
		double _min;
		double _max;
		double _coreDensity;

		public UniformDistribution(double min, double max)
		{
			// Bounds are sorted, so reversed arguments describe the same interval.
			_min = Math.Min(min,max);
			_max = Math.Max(min,max);
			_coreDensity = 1.0/(_max-_min);
		}

		#region IProbabilityDistribution implementation

		public double Min
		{
			get { return _min; }
		}

		public double Max
		{
			get { return _max; }
		}

		public double Density(double x)
		{
			double result = 0.0;
			if (x >= _min && x <= _max)
			{
				result = _coreDensity;
			}

			return result;
		}

		/// <summary>
		/// Example on [2, 6]: Probability(5) is 0.75, and values below or above the interval give 0
		/// or 1.
		/// </summary>
		public double Probability(double x)
		{
			double res;

			if(x>=_min && x<=_max)
			{
				res = (x-_min) / (_max - _min);
			} 
			else if (x > _max)
			{
				res = 1.0;
			}
			else
			{
				res = 0.0;
			}

			return res;
		}

		public double Inverse(double p)
		{
			double res;

			// Example on [2, 6]: Inverse(0.25) is 3.
			if (p > 0 && p < 1)
			{
				res = _min + p * (_max - _min);
			}
			else if (p == 1)
			{
				res = _max;
			}
			else if (p == 0)
			{
				res = _min;
			}
			else
			{
				// Values outside [0, 1], and NaN, fail every test above and reach this exception.
				throw new ArgumentException("Probability argument must not be greater than 1 or less than 0");
			}

			return res;
		}

		#endregion

		public double FromStandardValue (double x)
		{
			return x * (_max - _min) + _min;
		}

		public double ToStandardValue (double x)
		{
			return (x - _min) / (_max - _min);
		}


	}
}
