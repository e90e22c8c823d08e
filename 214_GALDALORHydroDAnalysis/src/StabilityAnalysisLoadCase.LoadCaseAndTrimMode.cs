using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// The load case a stability analysis runs (a loading condition with a damage case), with the
    /// intact load case of the same loading condition and the trim mode it is run in.
    /// </summary>
    public partial class StabilityAnalysisLoadCase
    {
        public LoadCase LoadCase { get; set; }

        public LoadCase Intact { get; set; }

        public string TrimMode { get; set; }
    }
}
