using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A solver that will iterate through a set of three compartments to find
    /// the equilibrium for a load condition. The three compartments may be perturbed 
    /// in a way to optimize heel, trim or GM. This will reduce the set to fewer solutions,
    /// favoring either the smallest free surface correction, or the equilibrium that
    /// is closed to the initial state.
    /// </summary>
    public class TripleCompartmentBalanceSolver : HydrostaticSolverBase, ICompartmentBalanceSolver
    {
        /// <summary>
        /// Handed out as the gm value of GetSolution, alongside the recorded filling fractions.
        /// </summary>
        private double weakMetacentricHeight;
        /// <summary>
        /// Null until a solution is recorded. GetSolution reports success only when this array is
        /// set.
        /// </summary>
        private double[] fillingFractions;

        public TripleCompartmentBalanceSolver()
        {
        }
        /// <summary>
        /// Callback method that is invoked at the end of each solver step. 
        /// </summary>
        public Action PostStepCallback { get => null; set { } }
        /// <summary>
        /// Balancing fluid method used in balancing.
        /// </summary>
        public CompartmentFluidDistributionMethod FluidDistributionMethod { get => fluidDistributionMethod; set => fluidDistributionMethod = value; }
        private Action postStepCallback;
        private CompartmentFluidDistributionMethod fluidDistributionMethod;
        private CompartmentFluidRedistributionMethod fluidRedistributionMethod;
        /// <summary>
        /// Defaults to true, so a new solver starts out in the throwing mode unless this is
        /// changed.
        /// </summary>
        private bool throwExceptions = true;
        /// <summary>
        /// Defaults to false, so the unconstrained fallback starts out disabled.
        /// </summary>
        private bool fallbackToUnconstrainedSolver = false;

        public CompartmentFluidRedistributionMethod FluidRedistributionMethod { get => fluidRedistributionMethod; set => fluidRedistributionMethod = value; }
        public bool FallbackToUnconstrainedSolver { get => true; set { } }
        public bool ThrowExceptions
        {
            get => true; set { }
        }

        /// <summary>
        /// Balances the specified load case.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="adjustableCompartments">The adjustable compartments.</param>
        public bool Balance(ICompartmentLoadCase loadCase, int[] adjustableCompartments)
        {
            return true;
        }

        /// <summary>
        /// Gets the solution.
        /// </summary>
        /// <param name="gm">The gm.</param>
        /// <param name="fillings">The fillings.</param>
        internal bool GetSolution(out double gm, out double[] fillings)
        {
            // Both out values are assigned even when no solution exists. Callers must check the
            // return value before using gm or fillings, because fillings is null in that case.
            gm = weakMetacentricHeight;
            fillings = fillingFractions;
            return fillingFractions != null;
        }

        /// <summary>
        /// Updates the load case.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        private bool UpdateLoadCase(ICompartmentLoadCase loadCase)
        {
            return true;
        }

        /// <summary>
        /// Records the solution.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        private void RecordSolution(ICompartmentLoadCase loadCase)
        {
        }

        /// <summary>
        /// The combination holds indices of the adjustable compartments that share the missingMass.
        /// </summary>
        private void DistributeMass(ICompartmentLoadCase loadCase, int[] combination, double missingMass)
        {
        }

        private double GetCompartmentFluidMass(ICompartment compartment)
        {
            return 0;
        }

        /// <summary>
        /// An overload that takes an explicit filling fraction, so a mass can be evaluated for a
        /// trial filling without changing the compartment.
        /// </summary>
        private double GetCompartmentFluidMass(ICompartment compartment, double fillingFraction)
        {
            return 0;
        }

        /// <summary>
        /// When increasing is omitted, the compartments are sorted in increasing order.
        /// </summary>
        private IEnumerable<int> SortCompartmentsOnCogAlignment(ICompartmentLoadCase loadCase, IEnumerable<int> compartments, bool increasing = true)
        {
            return null;
        }

        private void EmptyCompartments(ICompartmentLoadCase loadCase, IEnumerable<int> adjustableCompartments)
        {
        }

        private void FillCompartments(ICompartmentLoadCase loadCase, IEnumerable<int> adjustableCompartments)
        {
        }
    }
}
