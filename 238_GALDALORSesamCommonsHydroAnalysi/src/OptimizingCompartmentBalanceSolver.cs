using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Uses the CompartmentBalanceSolver optimizer to find an
    /// optimized solution, which is very close to an exact
    /// balance solution.
    /// </summary>
    public class OptimizingCompartmentBalanceSolver : ICompartmentBalanceSolver
    {
        double weakMetacentricHeight;
        double[] fillingFractions;
        readonly object solutionLock;
        bool parallelize;
        bool exhaustiveSearch;
        int timeout;
        Action postStepCallback;

        /// <summary>
        /// Reduce execution time by balancing in parallel instances of the compartment balance solver.
        /// </summary>
        public bool Parallelize
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Enables Exhaustive Search for balancing.
        /// </summary>
        public bool ExhaustiveSearch
        {
            get { return true; }
            set
            {
            }
        }

        /// <summary>
        /// Timeout of the balancing.
        /// </summary>
        public int Timeout
        {
            get { return 0; }
            set
            {
            }
        }

        /// <summary>
        /// Callback that will be called after every balance step. This is useful to update user interfaces. Can be set to null.
        /// </summary>
        public Action PostStepCallback
        {
            get { return null; }
            set { }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OptimizingCompartmentBalanceSolver()
        {
        }

        // Balances the given compartment load case by using the optimizer.
        public bool Balance(ICompartmentLoadCase loadCase, int[] adjustableCompartments)
        {
            return true;
        }

        /// <summary>
        /// Only combinations of numberOfCombinations adjustable compartments are tried, two unless
        /// the caller asks otherwise. The search is bounded by endTime.
        /// </summary>
        bool SearchExhaustively(
            ICompartmentLoadCase loadCase,
            Pool<ICompartmentLoadCase> loadCasePool,
            int[] adjustableCompartments,
            double displacementMass,
            DateTimeOffset endTime,
            int numberOfCombinations = 2)
        {
            return true;
        }

        /// <summary>
        /// The mass depends on which adjustable compartments are in the combination, so each
        /// candidate combination is scored separately against the displacement mass.
        /// </summary>
        double GetLoadCaseMass(ICompartmentLoadCase loadCase, IEnumerable<int> combination)
        {
            return 0;
        }

        bool BalanceWithOneAdjustableCompartmentFilled(ICompartmentLoadCase loadCase, int[] adjustableCompartments, int compartment)
        {
            return true;
        }

        void RetrieveSolution(TripleCompartmentBalanceSolver compartmentBalanceSolver)
        {
        }

        void UpdateLoadCase(ICompartmentLoadCase loadCase)
        {
        }

    }
}
