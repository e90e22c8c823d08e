/*
 * Rv5 rules tab combining steel coil data with the shared tab contract. It adds a class-notation
 * command, a bulk control view model, the rules object as IApplicableRules, the bulk carrier list,
 * and read-only flags for holds and a given maximum static torsional moment.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesRv5TabViewModel : ISteelCoilViewModel, IApplicableRulesTabViewModel
  {
    ApplicableRules_Rv5Tab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; }
    ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }
    IApplicableRules Rv5Rule { get; }
    bool HoldsEnabled { get; }
    CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; }
    bool IsMaxStaticTorsionalMomentGivenValue { get; }
  }
}
