/*
 * Melvenix rules tab carrying a rules model, a bulk control view model, a bulk carrier list, a
 * settable selected BulkCarrier, a read-only RuleVersion and a miscellaneous-group command.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesMelvenixTabViewModel : IApplicableRulesTabViewModel
  {
    ApplicableRules_MelvenixTab_MiscGroupCommand ApplicableRulesMelvenixTabMiscGroupCommand { get; }
    ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }
    ApplicableRules MelvenixModel { get; }
    CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; }
    bool ShowGrabField { get; set; }
    int RuleVersion { get; }
    BulkClassNotation BulkCarrier { get; set; }
    
    /// <summary>
    /// Two alternative ways to fill BulkCarrierList. The contract does not say which one applies
    /// when.
    /// </summary>
    void LoadNewBulkCarrierList();
    void LoadOldBulkCarrierList();
    /// <summary>
    /// Warnings are separate calls from the BulkCarrier setter and the grab field, so callers
    /// choose when a change is announced.
    /// </summary>
    void ShowBulkCarrierChangedWarningMessage();
    void ShowIbGrabChangeWarningMessage();
  }
}
