/*
 * Searches a box for several distinct roots of a vector equation system by starting a pluggable
 * equation solver from points drawn by a Latin hypercube sampler. The constructor builds, for each
 * variable, an evenly spaced grid of sample values between its bounds and hands the grids to the
 * sampler. Each call to NextSolution draws samples until one solve succeeds, a limit is reached or
 * the sampler runs out. It then checks the new result against the points already recorded in a
 * list shared across calls, which makes each call depend on the ones before it.
 */
using System;
using System.Collections.Generic;
using Weldetec.MathInterface;
using Weldetec.TaskExecution;

namespace Weldetec.Mathlib
{
    public class MultiSolutionEquationSolver
    {
        private readonly IEquationSetSolver _equationSolver;
        private readonly double[] _lowerBounds;
        private readonly double[] _upperBounds;
        private readonly LatinHypercubeSampler _hypercubeSampler;
        private readonly VectorMap _function;
        private readonly double[] _steps;
        private List<double[]> _solutions;
        /// <summary>
        /// Effectively unlimited until MaxSolutions is set; compared against the running count of
        /// accepted solutions in NextSolution.
        /// </summary>
        private int _maxSolutions = int.MaxValue;
        private int _maxTrials;
        private int _solutionCount;

        public MultiSolutionEquationSolver(VectorMap f,  IEquationSetSolver equationSolver, double[] trialSteps, double[] lowerBounds, 
            double[] upperBounds, int nSamples)
        {
            if ( nSamples < 2)
            {
                var message = string.Format("MultiSolutionEquationSolver: Number of samples per variable must be >= 2");
                Log.Error(message);
                throw new ArgumentException(message);
            }

            _function = f;
            _steps = trialSteps;
            _equationSolver = equationSolver;
            _lowerBounds = lowerBounds;
            _upperBounds = upperBounds;

            int nVariables = lowerBounds.Length;
            // Caps the samples tried in one NextSolution call, not in total, because the trial
            // counter restarts each call; for example 5 samples and 3 variables allow 15 trials
            // per call.
            _maxTrials = nSamples*nVariables;
            var samples = new double[nVariables][];
            for (int j = 0; j < nVariables; j++)
            {
                samples[j] = new double[nSamples];
                for (int i = 0; i < nSamples; i++)
                {
                    // Spaces nSamples values evenly with both bounds included; for bounds 0 and 10
                    // with nSamples 5 this gives 0, 2.5, 5, 7.5 and 10. The guard above keeps the
                    // divisor nSamples - 1 from being zero.
                    samples[j][i] = lowerBounds[j] + (upperBounds[j] - lowerBounds[j]) * i / (nSamples - 1);
                }
            }
            _hypercubeSampler = new LatinHypercubeSampler(nVariables, nSamples, samples);
            _solutions = new List<double[]>();
        }

        public int MaxSolutions
        {
            get { return _maxSolutions; }
            set { _maxSolutions = value; }
        }

        /// <summary>
        /// Finds the next solution of the function in the domain given in the Latin hypercube sampler.
        /// </summary>
        /// <param name="root">If found, this returns the next solution.</param>
        /// <returns></returns>
        public bool NextSolution(ref double[] root)
        {
            double[] xTrial = null;
            var foundSolution = false;
            int trialCount = 0;
            while (_solutionCount < _maxSolutions && trialCount < _maxTrials && _hypercubeSampler.More && !foundSolution)
            {
                xTrial = _hypercubeSampler.NextSample();
                ++trialCount;

                try
                {
                    // A solve that throws is caught below and counts as a failed trial, and the
                    // loop moves on to the next sample.
                    _equationSolver.FindRoot(_function, xTrial, _steps, ref root);
                    if (_RootAlreadyFound(xTrial))
                    {
                        foundSolution = false;
                        // A repeated point ends this call with false at once instead of trying
                        // further samples.
                        break;
                    }

                    foundSolution = true;
                    ++_solutionCount;
                }
                catch (Exception)
                {
                    foundSolution = false;
                }
            }

            return foundSolution;
        }

        /// <summary>
        /// Compares a point with every recorded one and also records it when no match is found, so
        /// the call changes the shared list as well as testing it.
        /// </summary>
        private bool _RootAlreadyFound(double[] xValue)
        {
            //test to see if this root has already been found
            bool alreadyFound = false;
            int lenX = xValue.Length;
            foreach (var foundSolution in _solutions)
            {
                alreadyFound = true;
                for (int i = 0; i < lenX; i++)
                {
                    // Two points match only when every component differs by at most the solver's
                    // ToleranceX, used as an absolute distance.
                    if (Math.Abs(xValue[i] - foundSolution[i]) > _equationSolver.ToleranceX)
                    {
                        alreadyFound = false;
                        break;
                    }
                }
                if (alreadyFound)
                {
                    break;
                }
            }
            //if not found put it in the vector of found solutions.
            if (!alreadyFound)
            {
                // Stores the array reference itself, so later changes to that array also change
                // the recorded point.
                _solutions.Add(xValue);
            }
            return alreadyFound;
        }
    }
}
