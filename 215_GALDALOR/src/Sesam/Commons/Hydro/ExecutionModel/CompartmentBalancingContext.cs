using GALDALOR.Sesam.Commons.Hydro.Analysis;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Additional context passed to a CompartmentBalancer.
    /// </summary>
    public class CompartmentBalancingContext
    {
        /// <summary>
        /// Holds settings from the caller and outcome fields that the balancer fills in:
        /// TerminatedByTimeout, Description, IsBalanced and LoadCase.
        /// </summary>
        private List<int> _adjustableCompartments;
        private bool _exhaustiveSearch;
        /// <summary>
        /// The value is in minutes, so callers working in seconds or milliseconds must convert it.
        /// </summary>
        private int _timeout;
        private bool _terminatedByTimeout;
        private string _description;
        private CompartmentFluidDistributionMethod _fluidDistributionMethod;
        private CompartmentFluidRedistributionMethod _fluidRedistributionMethod;
        private bool _isBalanced;
        private ICompartmentLoadCase _loadCase;
        /// <summary>
        /// Kept apart from the load case field so the input and the balanced result can both be
        /// read after a run.
        /// </summary>
        private ICompartmentLoadCase _inputLoadCase;

        /// <summary>
        /// Compartments that can be considered to balance the load case.
        /// </summary>
        public List<int> AdjustableCompartments { get => _adjustableCompartments; set => _adjustableCompartments = value; }
        /// <summary>
        /// Indicates whether all combinations should be tested to balance the load case.
        /// </summary>
        public bool ExhaustiveSearch { get => _exhaustiveSearch; set => _exhaustiveSearch = value; }
        /// <summary>
        /// Time in minutes before the calculation times out.
        /// </summary>
        public int Timeout { get => _timeout; set => _timeout = value; }
        /// <summary>
        /// Indicates whether a balancing was stopped because of timeout.
        /// </summary>
        public bool TerminatedByTimeout { get => _terminatedByTimeout; set => _terminatedByTimeout = value; }
        /// <summary>
        /// Description of the result after a balancing. 
        /// </summary>
        public string Description { get => _description; set => _description = value; }
        /// <summary>
        /// The fluid distribution method used by the balancing.
        /// </summary>
        public CompartmentFluidDistributionMethod FluidDistributionMethod { get => _fluidDistributionMethod; set => _fluidDistributionMethod = value; }
        /// <summary>
        /// The fluid redistribution method used by the balancing.
        /// </summary>
        public CompartmentFluidRedistributionMethod FluidRedistributionMethod { get => _fluidRedistributionMethod; set => _fluidRedistributionMethod = value; }
        /// <summary>
        /// Indicates whether the balancing is a balancing.
        /// </summary>
        public bool IsBalanced { get => _isBalanced; set => _isBalanced = value; }
        /// <summary>
        /// The final load case calculated by the balancing.
        /// </summary>
        public ICompartmentLoadCase LoadCase { get => _loadCase; set => _loadCase = value; }
        /// <summary>
        /// The inputted load case to the compartment balancing.
        /// </summary>
        public ICompartmentLoadCase InputLoadCase { get => _inputLoadCase; set => _inputLoadCase = value; }
    }
}
