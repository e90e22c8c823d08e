/*
 * Declares an in-process rule service that runs analysis jobs for a cross-section or transverse
 * bulkhead part. It reports its calculating and loaded state, selected rules and edition. It also
 * hands out its rule library and ship.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IRuleCalculationsInprocService
    {
        void RunCrossSectionAnalysesJobs(ICrossSectionPart currentCrossSectionPart);
        void RunTransverseBulkheadAnalysesJobs(ITransverseBulkheadPart currentTransverseBulkheadPart);
        bool IsCalculating { get; }
        bool TaskModelsLoaded { get; }
        string SelectedRules { get; }
        string RuleEdition { get; }
        IRuleLibrary RuleLibrary { get; }
        Ship GetShip();
    }
}
