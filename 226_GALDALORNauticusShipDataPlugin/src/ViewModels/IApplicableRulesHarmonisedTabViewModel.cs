/*
 * Contract for the Harmonised tab's view model, covering the rule model, its bulk control view
 * model, a tanker selection command and combo lists.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public interface IApplicableRulesHarmonisedTabViewModel
    {
        CsrHBulkTankerSelectionCommand CsrHBulkTankerSelectionCommand { get; }

        ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }

        IApplicableRulesHarmonisedModel HarmonisedRule { get; }

        /// <summary>
        /// Derived from the bulk carrier value; the implementation raises its change notification
        /// whenever that value changes.
        /// </summary>
        bool HoldsEnabled { get; }

        CachedDictionaryHolder<int> BulkCarrierList { get; }

        CachedDictionaryHolder<Tankers.Types> TankerList { get; }
    }
}
