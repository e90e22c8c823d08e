/*
 * Contract for the Melvenix tab's view model: the rule model, combo lists for its selection
 * members and switching between old and new bulk carrier lists.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    public interface IApplicableRulesMelvenixTabViewModel
    {
        ApplicableRules_MelvenixTab_MiscGroupCommand ApplicableRulesMelvenixTabMiscGroupCommand { get; }

        ApplicableRulesBulkControlViewModel BulkControlViewModel { get; }

        IApplicableRulesMelvenixModel MelvenixModel { get; }

        CachedDictionaryHolder<int> BulkCarrierList { get; }

        CachedDictionaryHolder<GrabLoadingIBxTypes.Types> GrabList { get; }

        CachedDictionaryHolder<Tankers.Types> TankerList { get; }

        CachedDictionaryHolder<RestrictedServiceTypes> ServiceRestrictions { get; }

        CachedDictionaryHolder<IceClass.Types> IceList { get; }

        CachedDictionaryHolder<HSLCTypes.Types> HslcList { get; }

        CachedDictionaryHolder<EnhancedStrength.Types> EnhancedStrengthList { get; }

        /// <summary>
        /// Set by MelvenixTabBulkComboUpdater to true only when the rule version is above 200707.
        /// </summary>
        bool ShowGrabField { get; set; }

        /// <summary>
        /// MelvenixTabBulkComboUpdater reads BulkCarrierList right after calling one of these, so
        /// each must have replaced the list before returning.
        /// </summary>
        void LoadNewBulkCarrierList();

        void LoadOldBulkCarrierList();
    }
}
