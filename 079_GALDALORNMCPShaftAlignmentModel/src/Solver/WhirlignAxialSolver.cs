using System.Collections.Generic;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Solver
{
    /// <summary>
    /// Stand-in for the whirling and axial vibration solver (an eigenvalue solver of the shaft line
    /// that no part holds): it reports both analyses as not successful and leaves the results
    /// empty, so the alignment calculation runs on and writes no vibration files.
    /// </summary>
    public class WhirlignAxialSolver
    {
        private readonly ISaSolverLogger _logger;
        private readonly ISaExceptionHandler _exceptionHandler;

        public WhirlignAxialSolver(ISaSolverLogger logger, ISaExceptionHandler exceptionHandler)
        {
            _logger = logger;
            _exceptionHandler = exceptionHandler;
        }

        public SolverContext Context { get; set; }

        /// <summary>
        /// Excitation order of the whirling analysis (1 = once per revolution).
        /// </summary>
        public double WhirlingOrder { get; set; } = 1;

        public int NaturalFrequencyNumber { get; set; } = 3;

        public bool IsWhirlingSuccessful { get; private set; }

        public bool IsAxialSuccessful { get; private set; }

        public WhirlingVibrationResult WhirlingVibrationResult { get; } = new WhirlingVibrationResult();

        public AxialVibrationResult AxialVibrationResult { get; } = new AxialVibrationResult();

        public void CalculateWhrilingAxial(int numberOfBlades, bool showCampbellDiagram, double operationSpeed)
        {
            IsWhirlingSuccessful = false;
            IsAxialSuccessful = false;
            _logger.Log("Whirling and axial vibration analysis is not available in this installation.", LogCategory.Warning);
        }
    }

    /// <summary>
    /// Natural frequencies (rad/s), element positions and mode shapes of the whirling analysis,
    /// forward and reverse, by excitation order.
    /// </summary>
    public class WhirlingVibrationResult
    {
        public Dictionary<double, double> ListWhirlingExcitationOrder { get; } = new Dictionary<double, double>();
        public Dictionary<double, List<double>> ListNaturalFrequencyForward { get; } = new Dictionary<double, List<double>>();
        public Dictionary<double, List<double>> ListNaturalFrequencyReverse { get; } = new Dictionary<double, List<double>>();
        public Dictionary<double, List<double>> ListElementPositionForward { get; } = new Dictionary<double, List<double>>();
        public Dictionary<double, List<double>> ListElementPositionReverse { get; } = new Dictionary<double, List<double>>();
        public Dictionary<double, List<List<double>>> ListVibratoryModeForward { get; } = new Dictionary<double, List<List<double>>>();
        public Dictionary<double, List<List<double>>> ListVibratoryModeReverse { get; } = new Dictionary<double, List<List<double>>>();
    }

    /// <summary>
    /// Natural frequencies (rad/s), element positions and mode shapes of the axial analysis.
    /// </summary>
    public class AxialVibrationResult
    {
        public List<double> ListNaturalFrequency { get; } = new List<double>();
        public List<double> ListElementPosition { get; } = new List<double>();
        public List<List<double>> ListAxialVibrationMode { get; } = new List<List<double>>();
    }
}
