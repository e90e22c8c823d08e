/*
 * Extends IGrabViewModel, so implementers also provide SetGrab and IsGrabSelected. It adds a
 * cached list of BulkClassNotation choices and a grab selection command.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
  public interface IApplicableRulesBulkControlViewModel : IGrabViewModel
  {
    CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; }
    ApplicableRules_BulkControl_GrabSelectedCommand GrabSelectedCommand { get; }
  }
}
