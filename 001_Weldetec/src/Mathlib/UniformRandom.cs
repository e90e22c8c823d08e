/*
 * Provides two uniform generators. UniformRandom wraps System.Random with an explicit or
 * time-derived seed. UniformRandom2 combines two multiplicative congruential generators through a
 * 32-entry shuffle table and returns values in (0, 1).
 */
using System;

namespace Weldetec.Mathlib
{
	public class UniformRandom : IRandom
	{
		#region IRandom implementation

		int _seed;
		Random _random;
		/// <summary>
		/// Instances created at the same clock reading get the same seed and so the same sequence.
		/// </summary>
		public UniformRandom() : this(DateTime.Now.GetHashCode())
		{
		}

		public UniformRandom(int seed)
		{
			_seed = seed;
			_random = new Random(seed);
		}

		public double DrawOne()
		{
			return _random.NextDouble();
		}


		public double[] DrawMany(int n)
		{
			double[] res = new double[n];

			for (int i = 0; i < n; i++)
			{
				res[i] = DrawOne();
			}

			return res;
		}

		#endregion
	}

	/// <summary>
	/// This is a port of the UniformRandomNumbers in RT because at the time of writing this 2010-09-15 .Net wasn't
	/// able to provide good uniform random variances.
	/// </summary>
	public class UniformRandom2 : IRandom
	{
		const int IM1 = 2147483563;
		const int IM2 = 2147483399;
		const double AM = 4.656613057391769E-10; // 1.0 / (double)IM1;
		const int IMM1 = 2147483562; // IM1 - 1;
		const int IA1 = 40014;
		const int IA2 = 40692;
		const int IQ1 = 53668;
		const int IQ2 = 52774;
		const int IR1 = 12211;
		const int IR2 = 3791;
		const int NTAB = 32;
		const int NDIV = (1 + IMM1 / NTAB);
		const double EPS = 1.2e-07;
		const double RNMX = 0.99999988; //1.0 - EPS;

		int _iy;
		int[] _iv = null;

		int _idum2 = 123456789;
		int _seed;

		#region IRandom implementation

		public UniformRandom2() : this(DateTime.Now.GetHashCode())
		{
		}

		public UniformRandom2(int seed)
		{
			// Zero becomes 1 and the sign is dropped; Math.Abs throws OverflowException for
			// int.MinValue.
			if (seed == 0)
			{
				seed = 1;
			}

			_seed = Math.Abs(seed);

			_iv = new int[NTAB];

			_Reinit();
		}


		public double DrawOne()
		{
			double result;
			double temp = 0;
			int j;
			int k = _seed / IQ1;

			// The step is split through IQ and IR so no product leaves the int range, and a
			// negative result has the modulus added back.
			_seed = IA1 * (_seed - k * IQ1) - k * IR1;
			if (_seed < 0) 
				_seed += IM1;

			k = _idum2 / IQ2;
			_idum2 = IA2 * (_idum2 - k * IQ2) - k * IR2;
			if (_idum2 < 0)
				_idum2 += IM2;

			// The previous output picks a table slot, that slot minus the second generator gives
			// the new output, and the slot is refilled from the first generator.
			j = _iy / NDIV;
			_iy = _iv[j] - _idum2;
			_iv[j] = _seed;
			if (_iy < 1)
				_iy += IMM1;

			temp = AM * _iy;

			// Capped below 1, so DrawOne never returns 1.0.
			if (temp > RNMX)
			{
				result = RNMX;
			}
			else
			{
				result = temp;
			}


			return result;
		}

		public double[] DrawMany(int n)
		{
			double[] res = new double[n];

			for (int i = 0; i < n; i++)
			{
				res[i] = DrawOne();
			}

			return res;
		}

		void _Reinit()
		{
			_idum2 = _seed;

			// Seeds both generators alike, then runs 40 steps: the first 8 are discarded, and the
			// remaining 32 fill slots 31 down to 0.
			for (int j = NTAB + 7; j >= 0; j--)
			{
				int k = _seed / IQ1;

				_seed = IA1 * (_seed - k * IQ1) - k * IR1;
				if (_seed < 0)
					_seed += IM1;

				if (j < NTAB)
				{
					_iv[j] = _seed;
				}
			}

			_iy = _iv[0];
		}

		#endregion
	}
}
