namespace GALDALOR.Commons.StructuralModel.Analyses.Interfaces
{
    /// <summary>
    /// Collection of analyses for cross section
    /// </summary>
    public interface ICrossSectionAnalyses
    {
        /// <summary>
        /// Gets position string for cross-section
        /// </summary>
        string PositionString { get; }

        /// <summary>
        /// Gets prescriptive analysis for cross-section
        /// </summary>
        CrossSectionAnalysis PrescriptiveAnalysis { get; }

        /// <summary>
        /// Gets fatigue analysis for cross-section
        /// </summary>
        CrossSectionAnalysis FatigueAnalysis { get; }

        /// <summary>
        /// Gets ultimate strength capacity analysis for cross-section
        /// </summary>
        CrossSectionAnalysis UltimateStrengthAnalysis { get; }
    }
}
