using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents the result of a stability analysis for progressive flooding.
    /// </summary>
    public class StabilityAnalysisResults
    {
        /// <summary>
        /// The results
        /// </summary>
        private List<StabilityAnalysisLoadCaseResults> loadCaseResults = new List<StabilityAnalysisLoadCaseResults>();

        /// <summary>
        /// Gets or sets the load case result.
        /// </summary>
        public List<StabilityAnalysisLoadCaseResults> LoadCaseResults
        {
            // Each entry holds the results of one load case.
            get
            {
                return loadCaseResults;
            }
            set
            {
                loadCaseResults = value;
            }
        }
    }
}
