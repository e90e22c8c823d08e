/*
 * Wraps the stability analysis results of one load case; the property stores whatever is assigned,
 * null included, with no checks.
 */
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class MaximumKgAnalysisLoadCaseResults
    {
        private StabilityAnalysisLoadCaseResults stabilityAnalysisResults;

        public StabilityAnalysisLoadCaseResults StabilityAnalysisResults
        {
            get { return stabilityAnalysisResults; }
            set { stabilityAnalysisResults = value; }
        }
    }
}
