/*
 * Bulk rules tab. It exposes its ApplicableRules model, a concrete bulk control view model and the
 * cached bulk carrier list, alongside the shared tab flags and AfterUndoRedo.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesBulkTabViewModel : IApplicableRulesTabViewModel
  {
    ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }
    ApplicableRules BulkModel { get; }
    CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; }
  }
}
