/*
 * Contract for the bulk tab's view model: the bulk rule model, its bulk control view model, a grab
 * selection command and the int-keyed bulk carrier choices.
 */
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public interface IApplicableRulesBulkTabViewModel
    {
        ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }

        DelegateCommand GrabSelectedCommand { get; }

        IApplicableRulesBulkModel BulkModel { get; }

        CachedDictionaryHolder<int> BulkCarrierList { get; }
    }
}
