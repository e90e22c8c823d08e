/*
 * Draws Latin hypercube samples: each parameter's range is split into nSamples strata, and each
 * round of nSamples draws uses every stratum of every parameter exactly once, chosen independently
 * per parameter. A sample either maps a random point inside the chosen stratum through the
 * parameter's inverse distribution, or picks the stored value at that stratum index. The
 * _selections flags and _nSelections counter carry round state between NextSample calls.
 */
using System;
using Weldetec.Framework;
using Weldetec.TaskExecution;

namespace Weldetec.Mathlib
{
	public class LatinHypercubeSampler : ISampler<double[]>
	{
		Random _random;
		int _nParams;
		int _nSamples;
		double[][] _parameterSamples;
		int[] _currentSelection;
		/// <summary>
		/// True where stratum samp of parameter param has already been used in the current round.
		/// </summary>
		bool[,] _selections;
		/// <summary>
		/// Counts the draws in the current round; once it reaches _nSamples, the next draw clears
		/// all flags.
		/// </summary>
		int _nSelections;
		IProbabilityDistribution[] _distributions;

		public LatinHypercubeSampler(int nParameters, int nSamples, IProbabilityDistribution[] distributions)
		{
			if (distributions.Length != nParameters)
			{
				string message = "Dimension of distribution array different from number of parameters given";
				Log.Error(message);

				throw new ArgumentException(message);
			}

			_random = new Random();
			_nParams = nParameters;
			_nSamples = nSamples;

			_distributions = distributions;

			_selections = new bool[_nParams, _nSamples];
			_currentSelection = new int[_nParams];

			_Reinit();
		}

		/// <summary>
		/// Each samples[param] is indexed by stratum, so it needs at least nSamples entries.
		/// </summary>
		public LatinHypercubeSampler(int nParameters, int nSamples, double[][] samples)
		{
			if (samples.Length != nParameters)
			{
				string message = "Dimension of samples array different from number of parameters given";
				Log.Error(message);

				throw new ArgumentException(message);
			}

			_random = new Random();
			_parameterSamples = samples;

			_nParams = nParameters;
			_nSamples = nSamples;

			_selections = new bool[_nParams, _nSamples];
			_currentSelection = new int[_nParams];

			_Reinit();
		}

		/// <summary>
		/// Individual flags to use to mark which hypercube has been sampled
		/// </summary>
		public bool[,] HypercubeSelections
		{
			get { return _selections; }
		}

		/// <summary>
		/// Holds the indecies of the n-dimensional hypercube from which the
		/// last sample was generated
		/// </summary>
		public int[] CurrentSelection
		{
			get { return _currentSelection; }
		}

		void _Reinit()
		{
			_nSelections = 0;

			for (int param = 0; param < _nParams; param++)
			{
				for (int samp = 0; samp < _nSamples; samp++)
				{
					_selections[param, samp] = false;
				}
			}
		}

		#region ISampler<double[]> Members

		public void BeginSampling()
		{
			_Reinit();
		}

		public double[] NextSample()
		{
			int remainingSamples = _nSamples - _nSelections;

			// A used-up round wraps around instead of failing, so the sampler never runs dry.
			if (remainingSamples <= 0)
			{
				_Reinit();
				remainingSamples = _nSamples - _nSelections;
			}


			// Each call marks exactly one stratum per parameter, so every parameter has
			// remainingSamples unused strata. Example with 4 strata and stratum 1 used:
			// remainingSamples is 3, and selNum 1 skips unused stratum 0 and takes stratum 2.
			if (remainingSamples > 1)
			{
				for (int param = 0; param < _nParams; param++)
				{
					int selNum = _random.Next(remainingSamples);
					int count = 0;

					for (int samp = 0; samp < _nSamples; samp++)
					{
						if (count == selNum && !_selections[param, samp])
						{
							_currentSelection[param] = samp;
							_selections[param, samp] = true;
							break;
						}
						else if (!_selections[param, samp])
						{
							count++;
						}
					}
				}
			}
			else
			{
				// With one stratum left per parameter the choice is forced, so no random number is
				// drawn.
				for (int param = 0; param < _nParams; param++)
				{
					for (int samp = 0; samp < _nSamples; samp++)
					{
						if (!_selections[param, samp])
						{
							_currentSelection[param] = samp;
							_selections[param, samp] = true;
							break;
						}
					}
				}
			}

			_nSelections++;

			var sample = new double[_nParams];

			// for each parameter use the selection index to generate a random
			// value within the selected hypercube range

			double samplesInv = 1.0/_nSamples;

			for (int param = 0; param < _nParams; param++)
			{
				int selection = _currentSelection[param];

				if (_distributions != null)
				{
					// Strata split cumulative probability evenly: with 4 samples, stratum 2 spans
					// 0.5 to 0.75, and perc 0.4 gives 0.6, which Inverse maps to a parameter
					// value.
					double min = samplesInv * selection;
					double max = samplesInv * (selection + 1);

					double perc = _random.NextDouble();

					double cumulProb = min + perc * (max - min);

					sample[param] = _distributions[param].Inverse(cumulProb);
				}
				else if (_parameterSamples != null)
				{
					// Stored values are returned as they are, without drawing within the stratum.
					sample[param] = _parameterSamples[param][selection];
				}
				else
				{
					throw new WeldetecException("LatinHypercubeSampler not properly initialized. No data or distribution to sample from");
				}
			}

			return sample;
		}

		public double[][] NextSamples(int n)
		{
			var res = new double[n][];

			for (int i = 0; i < n; i++)
			{
				res[i] = NextSample();
			}

			return res;
		}

		/// <summary>
		/// Always true, since NextSample starts a new round instead of stopping.
		/// </summary>
		public bool More
		{
			get { return true; }
		}

		#endregion
	}
}
