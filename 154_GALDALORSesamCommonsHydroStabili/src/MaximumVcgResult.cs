using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules
{
    /// <summary>
    /// The result of a search for the maximum relative VCG in Rulebook Pt.3 Ch.3 Sec.12
    /// </summary>
    public class MaximumVcgResult
    {
        /// <summary>
        /// When false, MaximumRelativeVcg and CriticalCriterionResult carry whatever the search
        /// passed in and should not be read as a limit.
        /// </summary>
        public bool MaximumVcgFound { get; private set; }
        public IStabilityCriterionResult CriticalCriterionResult { get; private set; }
        public double MaximumRelativeVcg { get; private set; }

        /// <summary>
        /// If MaximumVcgFound is false, this property gives some information about why
        /// the maximum VCG could not be found within the search parameters.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// True if the maximum VCG is restricted by a precoded regulatory stability limit instead of criteria
        /// defined in stability rules.
        /// </summary>
        public bool SystemLimitMet { get; set; } = false;
        /// <summary>
        /// solutionFound is stored as MaximumVcgFound; Message and SystemLimitMet are left for the
        /// caller to set afterwards.
        /// </summary>
        public MaximumVcgResult(bool solutionFound, IStabilityCriterionResult criticalCriterionResult, double maximumRelativeVcg)
        {
            MaximumVcgFound = solutionFound;
            CriticalCriterionResult = criticalCriterionResult;
            MaximumRelativeVcg = maximumRelativeVcg;
        }
    }
}
