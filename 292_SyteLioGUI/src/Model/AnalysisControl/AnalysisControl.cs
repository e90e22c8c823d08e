/*
 * Holds the solver settings as plain mutable properties. The defaults are zero, false and an empty
 * Title, and no ranges are checked here.
 */
namespace SyteLio.GUI.Model.AnalysisControl
{
    /// <summary>
    /// The solver settings of the .inp file.
    /// </summary>
    public class AnalysisControl
    {
        /// <summary>
        /// Starts empty rather than null, so writers can use it without a null check.
        /// </summary>
        public string Title { get; set; } = "";

        public int Iterations { get; set; }

        public double DeltaLimit { get; set; }

        public double Hydrogen { get; set; }

        public double Feedback { get; set; }

        public double IccpInitiationTolerance { get; set; }

        public double PhysicalScaleModellingFactor { get; set; }

        public double MaterialReferencePotential { get; set; }

        public int Pinnode { get; set; }

        public bool IccpRun { get; set; }

        public bool AdaptiveFeedback { get; set; }

        public bool Interior { get; set; }

        public bool NoFluxBalance { get; set; }

        public bool IterationDatOutput { get; set; }

        public bool IterationVtfOutput { get; set; }
    }
}
