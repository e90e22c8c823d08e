/*
 * Runs one random-walk Metropolis chain over a vector function treated as an unnormalized density,
 * keeping the best maximum or minimum it visits. Each iteration moves every coordinate by its
 * proposal sigma times a standard normal draw and accepts by the value ratio. After burn-in it
 * records the current position and updates a sliding acceptance rate. Improvements are copied into
 * the best-position array and announced with Tag through MaximumChanged or MinimumChanged, and
 * Halt can stop the loop from another thread.
 */
using System;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public class MarkovChainMonteCarloMethod
	{

		private int _dimension;
		private ParametricResultset<double> _resultset;
		private NormalRandom _proposalRandom;
		private Random _random;
		/// <summary>
		/// Standard deviation of the normal proposal step for each coordinate; needs at least
		/// dimension entries.
		/// </summary>
		double[] _proposalSigma;
		double[] _maxPos;
		double[] _minPos;
		double _maxValue;
		double _minValue;
		double[] _pos;
		/// <summary>
		/// Proposal buffer that is overwritten every iteration; accepted values are copied into
		/// _pos.
		/// </summary>
		double[] _proposal;
		/// <summary>
		/// Set by Halt, polled at the start of each iteration, and cleared when seen.
		/// </summary>
		bool _halt;

		public MarkovChainMonteCarloMethod(int nIterations, int dimension, VectorFunction function, double[] propsalSigma)
		{
			this._dimension = dimension;
			this.Func = function;
			MaxNumberOfIterations = nIterations;
			_proposalSigma = propsalSigma;

			_maxPos = new double[dimension];
			_minPos = new double[dimension];
			_pos = new double[dimension];
			_proposal = new double[dimension];

			BurnInDuration = 100;
			// Fixed here from the burn-in of 100, so the window stays 50 unless set explicitly; it
			// must be positive because it is used as a modulus.
			AcceptanceRateWindow = BurnInDuration / 2;

			_resultset = new ParametricResultset<double>();

			// Target rates by dimension: 0.5 for one, 0.35 for two, 0.25 beyond that.
			if (dimension == 1)
			{
				DesiredAcceptanceRate = 0.5;
			}
			else if (dimension == 2)
			{
				DesiredAcceptanceRate = 0.35;
			}
			else
			{
				DesiredAcceptanceRate = 0.25;
			}

			_proposalRandom = new NormalRandom();
			_random = new Random();
		}

		public object Tag { get; set; }

		public event Action<object, double[]> MinimumChanged;

		public event Action<object, double[]> MaximumChanged;

		public double MaxValue
		{
			get { return _maxValue; }
		}


		/// <summary>
		/// Returns the live array, which later improvements overwrite in place, whereas Minimum
		/// returns a copy.
		/// </summary>
		public double[] Maximum
		{
			get { return _maxPos; }
		}


		public double MinValue
		{
			get { return _minValue; }
		}


		public double[] Minimum
		{
			get
			{
				var numDims1 = _minPos.Length;
				var pos = new double[numDims1];
				int i;

				lock (_minPos)
				{
					for (i = 0; i < numDims1; i++)
					{
						pos[i] = _minPos[i];
					}
				}

				return pos;
			}
		}


		public int BurnInDuration { get; set; }

		public int AcceptanceRateWindow { get; set; }

		/// <summary>
		/// This value is the measured acceptance rate averaged over the 
		/// acceptance rate window after the burn in has taken place.\n
		/// </summary>
		public double AcceptanceRate { get; private set; }

		/// <summary>
		/// This value is the desired acceptance rate. Good efficiency in high dimensions is assumed
		/// to need an acceptance rate of 0.25. For one and two dimensions a
		/// higher acceptance rate is preferred.
		/// </summary>
		public double DesiredAcceptanceRate { get; internal set; }

		public int MaxNumberOfIterations { get; private set; }

		public int NumberOfIterations { get; private set; }

		public IParametricResultset<double> Result
		{
			get { return _resultset; }
		}

		public VectorFunction Func { get; private set; }

		public bool IsActive { get; private set; }

		/// <summary>
		/// Returns the highest value found, with its position in Maximum; Func should be positive
		/// for the ratio test to act as an acceptance probability.
		/// </summary>
		public double FindMaximum(double[] initialPos)
		{
			_halt = false;
			IsActive = true;

			bool[] acceptArray = new bool[AcceptanceRateWindow];

			// From here on _maxPos is the caller's array, so improvements are written into
			// initialPos itself.
			_maxPos = initialPos;
			_SetCurrentPos(initialPos);

			double lastValue = _maxValue = Func(_pos);

			// Burn-in iterations run first and are not recorded. With burn-in 100 and 1000
			// iterations, the loop runs 1100 times and stores 1000 rows.
			int i, iEnd = BurnInDuration + MaxNumberOfIterations;

			for (i = 0; i < iEnd; i++)
			{
				NumberOfIterations = i;

				if (_halt)
				{
					_halt = false;
					break;
				}

				// Propose a new position
				{
					int j;

					for (j = 0; j < _dimension; j++)
					{
						double proposalOffset = _proposalRandom.DrawOne();
						_proposal[j] = _proposalSigma[j] * proposalOffset + _pos[j];
					}
				}

				double value = Func(_proposal);
				
				{
					double r = _random.NextDouble();
					// A higher value gives a ratio of 1 or more and is always accepted; a lower
					// one is accepted with probability value/lastValue, so 1 after 2 passes half
					// the time.
					double ratio = value / lastValue;

					if (r <= ratio)
					{
						// accept proposal

						acceptArray[i % AcceptanceRateWindow] = true;

						_SetCurrentPos(_proposal);
						lastValue = value;

						if (lastValue > _maxValue)
						{
							_SetMaxPos(_pos);
							_maxValue = lastValue;
						}
					}
					else
					{
						// Reject proposal
						acceptArray[i % AcceptanceRateWindow] = false;
					}

					// After burn-in the current position is stored every iteration, so a rejected
					// proposal repeats the previous row.
					if (i >= BurnInDuration)
					{
						_resultset.AddData(_pos, lastValue);
					}
				}

				// Compute the AcceptanceRate
				int sum = 0;

				int n;

				for (n = 0; n < AcceptanceRateWindow; n++)
				{
					if (acceptArray[n])
						sum += 1;
				}

				// Averages over the last AcceptanceRateWindow iterations, burn-in included; slots
				// not yet written count as rejections.
				AcceptanceRate = (double)sum / AcceptanceRateWindow;
			}

			IsActive = false;

			return _maxValue;
		}

		public double FindMinimum(double[] initialPos)
		{
			_halt = false;
			IsActive = true;
			bool[] acceptArray = new bool[AcceptanceRateWindow];
			// As in FindMaximum, _minPos is now the caller's initialPos array.
			_minPos = initialPos;

			_SetCurrentPos(initialPos);

			double lastValue = _minValue = Func(_pos);
			int i, iEnd = BurnInDuration + MaxNumberOfIterations;

			for (i = 0; i < iEnd; i++)
			{
				NumberOfIterations = i;

				if (_halt)
				{
					_halt = false;
					break;
				}

				// Propose a new position
				{
					int j;

					for (j = 0; j < _dimension; j++)
					{
						double proposalOffset = _proposalRandom.DrawOne();
						_proposal[j] = _proposalSigma[j] * proposalOffset + _pos[j];
					}
				}

				double value = Func(_proposal);

				{
					double r = _random.NextDouble();
					// The ratio is inverted for minimization: a lower value always passes, and a
					// move from 2 to 4 passes with probability 0.5.
					double ratio = lastValue / value;

					if (r <= ratio)
					{
						// accept proposal

						acceptArray[i % AcceptanceRateWindow] = true;

						_SetCurrentPos(_proposal);
						lastValue = value;

						if (lastValue < _minValue)
						{
							_SetMinPos(_pos);
							_minValue = lastValue;
						}
					}
					else
					{
						// Reject proposal

						acceptArray[i % AcceptanceRateWindow] = false;
					}

					if (i >= BurnInDuration)
					{
						_resultset.AddData(_pos, lastValue);
					}
				}

				// Compute the AcceptanceRate
				int sum = 0;

				int n;

				for (n = 0; n < AcceptanceRateWindow; n++)
				{
					if (acceptArray[n])
						sum += 1;
				}

				AcceptanceRate = (double)sum / AcceptanceRateWindow;
			}

			IsActive = false;

			return _minValue;
		}

		/// <summary>
		/// Copies rather than aliases, because _proposal is refilled on the next iteration.
		/// </summary>
		void _SetCurrentPos(double[] pos)
		{
			int i;
			for (i = 0; i < _dimension; i++)
			{
				_pos[i] = pos[i];
			}
		}

		void _SetMaxPos(double[] pos)
		{
			int i;

			lock (_maxPos)
			{
				for (i = 0; i < _dimension; i++)
				{
					_maxPos[i] = pos[i];
				}
			}


			// Handlers receive the live _maxPos array and run on the thread doing the search.
			if (MaximumChanged != null)
			{
				MaximumChanged(Tag, Maximum);
			}

		}

		void _SetMinPos(double[] pos)
		{
			int i;

			lock (_minPos)
			{
				for (i = 0; i < _dimension; i++)
				{
					_minPos[i] = pos[i];
				}
			}

			// Handlers receive a copy from Minimum, so they may keep it across later improvements.
			if (MinimumChanged != null)
			{
				MinimumChanged(Tag, Minimum);
			}
		}

		/// <summary>
		/// Takes effect at the start of the next iteration; a Halt issued before a search starts is
		/// cleared by that search.
		/// </summary>
		public void Halt()
		{
			_halt = true;
		}
	}

}
