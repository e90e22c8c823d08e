/*
 * Contract for the tank tab's view model: the tank rule model plus the tanker type combo list.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public interface IApplicableRulesTankTabViewModel
    {
        IApplicableRulesTankModel TankModel { get; }

        CachedDictionaryHolder<Tankers.Types> TankerList { get; }
    }
}
