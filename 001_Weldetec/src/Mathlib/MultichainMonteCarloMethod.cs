/*
 * Searches for a global minimum by running several Markov chains in parallel from different
 * starts, then refining the best chain result with a conjugate gradient method. Each chain reports
 * every improvement through MinimumChanged. The handler stores it by chain index and halts all
 * chains once they agree within per-coordinate tolerances. FindMinimum must allocate _minPos and
 * StandardDeviation before the chains start, because CheckConvergence writes both from chain
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public class MultiChainMonteCarloMethod
	{
		List<MarkovChainMonteCarloMethod> _chains;
		double[] _minPos;

		/// <summary>
		/// Latest minimum reported by each chain, indexed by Tag; an entry stays null until that
		/// chain beats its start value. This array also serves as the lock for reports.
		/// </summary>
		double[][] _chainMinima;


		public MultiChainMonteCarloMethod(int nMaxIterations, int dimension, VectorFunction function, double[] propsalSigma,
			int burninDuration, int nChains)
		{
			Function = function;
			Dimension = dimension;

			_chainMinima = new double[nChains][];
			_chains = new List<MarkovChainMonteCarloMethod>();
			for (int i = 0; i < nChains; i++)
			{
				// The initializer runs after the chain constructor, so each chain's
				// AcceptanceRateWindow keeps the value derived from the default burn-in.
				var chain = new MarkovChainMonteCarloMethod(nMaxIterations, dimension, function, propsalSigma) {BurnInDuration = burninDuration, Tag = i};
				chain.MinimumChanged += ChainMinimumChanged;
				
				_chains.Add(chain);
			}

			GradientSteps = new double[dimension];
			for (int i = 0; i < dimension; i++) GradientSteps[i] = 1E+0;

			CorrectorTolerance = 1E-6;
		}

		/// <summary>
		/// Runs on the reporting chain's task thread; the lock serializes reports from concurrent
		/// chains.
		/// </summary>
		void ChainMinimumChanged(object chainTag, double[] min)
		{
			int index = (int)chainTag;
			lock (_chainMinima)
			{
				_chainMinima[index] = min;

				if (CheckConvergence())
				{
					HaltAllChains();
				}
			}
		}

		void HaltAllChains()
		{
			for (int i = 0; i < NumberOfChains; i++)
			{
				_chains[i].Halt();
			}
		}

		public VectorFunction Function { get; set; }
		public double[] PredicatorTolerances { get; private set; }
		public double CorrectorTolerance { get; set; }

		public double MinValue
		{
			// Evaluates Function at Minimum on every read.
			get { return Function(Minimum); }
		}

		public double[] Minimum
		{
			get { return _minPos; }
		}

		public double[] StandardDeviation { get; private set; }

		public int Dimension { get; private set; }

		public int NumberOfChains
		{
			get { return _chains.Count; }
		}

		public double[] GradientSteps { get; set; }

		public int MeanStepCount
		{
			get { 
				int count = 0;
				foreach (var chain in _chains)
				{
					count += chain.NumberOfIterations;
				}
				
				// Integer mean of the chains' iteration indices; needs at least one chain.
				return count / NumberOfChains;
			}
		}

		public int MaxStepCount
		{
			get { 
				int count = 0;
				foreach (var chain in _chains)
				{
					if (chain.NumberOfIterations > count)
					{
						count = chain.NumberOfIterations;
					}
				}
				
				return count;
			}
		}

		/// <summary>
		/// Finds the minimum in a multi-dimensional function using monte carlo.
		/// </summary>
		/// <returns>True if the chains converged.</returns>
		/// <param name="min">Minimum.</param>
		/// <param name="max">Max.</param>
		/// <param name="tolerances">Tolerances.</param>
		public bool FindMinimum(double[] min, double[] max, double[] tolerances)
		{
			var rand = new Random();

			int count = NumberOfChains;

			var initialPositions = new double[count][];

			for (int i = 0; i < count; i++)
			{
				initialPositions[i] = new double[Dimension];
				for (int j = 0; j < Dimension; j++)
				{
					// Each start coordinate is uniform in [min[j], max[j]).
					initialPositions [i] [j] = min [j] + rand.NextDouble() * (max [j] - min [j]);
				}
			}
		
			return FindMinimum (initialPositions, tolerances);
		}

		/// <summary>
		/// Finds the minimum in a multi-dimensional function using monte carlo.
		/// </summary>
		/// <returns>True if the chains converged.</returns>
		/// <param name="initialPositions">The initial positions for each of the chains in the same sequence as the chains.</param>
		/// <param name="tolerances">Tolerances.</param>
		public bool FindMinimum(double[][] initialPositions, double[] tolerances)
		{
			PredicatorTolerances = tolerances;
			_minPos = new double[Dimension];
			StandardDeviation = new double[Dimension];
			// Clearing old reports makes every chain report again before convergence can hold.
			lock (_chainMinima) Array.Clear(_chainMinima, 0, _chainMinima.Length);

			var tasks = new List<Task>();
			for (int i = 0; i < NumberOfChains; i++)
			{
				var chain = _chains[i];
				var initialPos = initialPositions[i];

				// chain and initialPos are declared inside the loop body, so each lambda captures
				// its own chain and start.
				var task = new Task(() => chain.FindMinimum(initialPos));

				tasks.Add(task);

				task.Start();
			}
				
			Task.WaitAll(tasks.ToArray());

			tasks.Clear();

			bool isConverged = CheckConvergence();

			// Refinement starts from the chain minimum with the lowest value, not from the mean
			// computed by CheckConvergence.
			_minPos = GetChainMinimum();

			var gradientMethod = new ConjugateGradientMethod(Dimension, Function, CorrectorTolerance, GradientSteps);
			gradientMethod.FindMinimum(_minPos);

			// The result reflects chain agreement only, not the gradient refinement.
			return isConverged;
		}

		/// <summary>
		/// Returns null when no chain's MinValue is below positive infinity.
		/// </summary>
		double[] GetChainMinimum()
		{
			double min = double.PositiveInfinity;
			double[] result = null;

			for (int i = 0; i < NumberOfChains; i++)
			{
				if (_chains[i].MinValue < min)
				{
					min = _chains[i].MinValue;
					result = _chains[i].Minimum;
				}
			}

			return result;
		}


		/// <summary>
		/// Converged means every chain has reported and, for each coordinate, the spread of the
		/// reported values is within PredicatorTolerances. Example: chains at 1.0, 1.2 and 0.8
		/// store a mean of 1.0 in _minPos, and their standard deviation is compared with the
		/// tolerance.
		/// </summary>
		bool CheckConvergence()
		{
			bool isConverged = true;
			double[] pos = new double[NumberOfChains];

			lock (_minPos)
			lock (_chainMinima)
			{
				for (int i = 0; i < Dimension; i++)
				{
					for (int j = 0; j < NumberOfChains; j++)
					{
						if (_chainMinima[j] != null)
						{
							pos[j] = _chainMinima[j][i];
						}
						else
						{
							isConverged = false;
							break;
						}
					}
					if (!isConverged)
						break;
				
					_minPos[i] = Statistics.Mean(pos);
					StandardDeviation[i] = Statistics.StandardDeviation(pos);

					if (StandardDeviation[i] > PredicatorTolerances[i])
					{
						isConverged = false;
						break;
					}
				}

			}

			return isConverged;
		}

	}
}
