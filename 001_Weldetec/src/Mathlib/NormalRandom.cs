using Weldetec.MathInterface;
using System;

namespace Weldetec.Mathlib
{
	/// <summary>
	/// This is a port of the NormalRandomNumbers in RT because at the time of writing this 2010-09-15 .Net wasn't
	/// able to provide normal random variances.
	/// </summary>
	public class NormalRandom : IRandom
	{
		IRandom _uniformRandom;
		double _gset;
		double _v1;
		double _v2;
		double _rsq;
		bool _set;

		public NormalRandom() : this(DateTime.Now.GetHashCode())
		{
		}

		public NormalRandom(int seed)
		{
			_uniformRandom = new UniformRandom(seed);
			_set = false;
		}

		/// <summary>
		/// Polar method. The pair is redrawn until it falls inside the unit disc and off the
		/// origin, because the origin would give log(0) and a division by zero.
		/// </summary>
		void _Reinit()
		{
			do
			{
				_v1 = 2.0 * _uniformRandom.DrawOne() - 1.0;
				_v2 = 2.0 * _uniformRandom.DrawOne() - 1.0;
				_rsq = _v1 * _v1 + _v2 * _v2;
			}
			while (_rsq >= 1.0 || _rsq == 0.0);

			_set = true;
		}

		/// <summary>
		/// Each accepted pair yields two normal deviates. The second is cached in _gset and
		/// returned by the next call.
		/// </summary>
		public double DrawOne()
		{
			double result;
			if (!_set)
			{
				_Reinit();

				double scale = Math.Sqrt(-2.0 * Math.Log(_rsq) / _rsq);

				_gset = _v1 * scale;
				_set = true;
				result = _v2 * scale;
			}
			else
			{
				_set = false;
				result= _gset;
			}


			return result;
		}

		public double[] DrawMany(int n)
		{
			var res = new double[n];

			for (int i = 0; i < n; i++)
			{
				res[i] = DrawOne();
			}

			return res;
		}

	}
}
