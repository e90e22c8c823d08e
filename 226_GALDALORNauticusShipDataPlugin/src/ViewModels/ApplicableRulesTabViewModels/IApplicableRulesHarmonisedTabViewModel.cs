/*
 * Harmonised rules tab that combines three contracts: steel coil data (a floor arrangement list
 * and UI model), the shared tab flags with AfterUndoRedo, and grab handling. On top of these it
 * offers commands for class notation and bulk carrier selection, a bulk control view model, the
 * rules model, the bulk carrier list and a read-only HoldsEnabled flag.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using System.Xml.Serialization;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesHarmonisedTabViewModel : ISteelCoilViewModel, IApplicableRulesTabViewModel, IGrabViewModel
  {
    ApplicableRules_HarmonisedTab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; }
    ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }
    ApplicableRules HarmonisedRule { get; }
    bool HoldsEnabled { get; }
    CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; }
    ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand BulkCarrierSelectionCommand { get; }
  }
}
