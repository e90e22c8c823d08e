/*
 * The Melvenix rule is both the model bound to this tab and the options of its bulk control view
 * model, so grab selections made on this tab change that rule. Alongside it are a command for the
 * miscellaneous group and cached lookup lists for tanker, grab, service restriction,
 * high-strength, enhanced strength and ice choices. The bulk notation list can be switched between
 * current and pre-2003 notations through two load methods. Each load method replaces the holder
 * and raises a change notification so that bound controls read the new list. ShowGrabField and
 * ShowIbPlusField always hold opposite values.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels
{
    using System.Linq;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Commands;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;

    /// <summary>
    /// Melvenix tab: current or pre-2003 bulk notations, plus tanker, grab, ice, high-strength and
    /// service restriction choices.
    /// </summary>
    public class ApplicableRulesMelvenixTabViewModel : GALDALOR.Commons.Plugin.Model.Observable, IApplicableRulesMelvenixTabViewModel
    {
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private readonly IApplicableRulesMelvenixModel _melvenixModel;
        
        /// <summary>
        /// Backing field for ShowGrabField. It starts as false, so ShowIbPlusField starts as true.
        /// </summary>
        private bool _showGrabField;

        public ApplicableRulesMelvenixTabViewModel(IApplicableRulesViewModel applicableRulesViewModel)
        {
            _melvenixModel = applicableRulesViewModel.ApplicableRules.MelvenixRule;

            ApplicableRulesMelvenixTabMiscGroupCommand = new ApplicableRules_MelvenixTab_MiscGroupCommand(applicableRulesViewModel);

            // The Melvenix rule serves as the options, so grab selections from this tab change it,
            // not the bulk rule.
            _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules.MelvenixRule, applicableRulesViewModel);

            // The current notations are loaded by default, so BulkCarrierList is set before the
            // constructor returns.
            LoadNewBulkCarrierList();
            TankerList = new CachedDictionaryHolder<Tankers.Types>(() => EnumComboListHelper.GetValues<Tankers.Types>(Tankers.ShortText));
            GrabList = new CachedDictionaryHolder<GrabLoadingIBxTypes.Types>(() => EnumComboListHelper.GetValues<GrabLoadingIBxTypes.Types>(GrabLoadingIBxTypes.ShortText));
            // Unlike the other lists, this one is built with no short-text source.
            ServiceRestrictions = new CachedDictionaryHolder<RestrictedServiceTypes>(() => EnumComboListHelper.GetValues<RestrictedServiceTypes>());
            HslcList = new CachedDictionaryHolder<HSLCTypes.Types>(() => EnumComboListHelper.GetValues<HSLCTypes.Types>(HSLCTypes.ShortText));
            EnhancedStrengthList = new CachedDictionaryHolder<EnhancedStrength.Types>(() => EnumComboListHelper.GetValues<EnhancedStrength.Types>(EnhancedStrength.ShortText));
            IceList = new CachedDictionaryHolder<IceClass.Types>(() => EnumComboListHelper.GetValues<IceClass.Types>(IceClass.ShortText));
        }

        /// <summary>
        /// Computed from ShowGrabField and has no setter of its own. The ShowGrabField setter
        /// raises the change notification for this property.
        /// </summary>
        public bool ShowIbPlusField
        {
            get
            {
                return !ShowGrabField;
            }
        }

        public ApplicableRules_MelvenixTab_MiscGroupCommand ApplicableRulesMelvenixTabMiscGroupCommand { get; private set; }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel
        {
            get
            {
                return _bulkControlViewModel;
            }
        }

        public IApplicableRulesMelvenixModel MelvenixModel
        {
            get
            {
                return _melvenixModel;
            }
        }

        public CachedDictionaryHolder<int> BulkCarrierList { get; private set; }
        
        public CachedDictionaryHolder<GrabLoadingIBxTypes.Types> GrabList { get; private set; }

        public CachedDictionaryHolder<RestrictedServiceTypes> ServiceRestrictions { get; private set; }

        public CachedDictionaryHolder<IceClass.Types> IceList { get; private set; }

        public CachedDictionaryHolder<HSLCTypes.Types> HslcList { get; private set; }

        public CachedDictionaryHolder<EnhancedStrength.Types> EnhancedStrengthList { get; private set; }

        public bool ShowGrabField
        {
            get
            {
                return _showGrabField;
            }
            set
            {
                // Equal values return early, so no notifications are raised when nothing changes.
                if (_showGrabField == value)
                {
                    return;
                }

                _showGrabField = value;
                RaisePropertyChanged(ExpressionUtilities.GetName(() => ShowGrabField));
                // Needed because ShowIbPlusField only changes through ShowGrabField. Without this
                // line, a binding to ShowIbPlusField would keep its old value.
                RaisePropertyChanged(ExpressionUtilities.GetName(() => ShowIbPlusField));
            }
        }

        public CachedDictionaryHolder<Tankers.Types> TankerList { get; private set; }

        public void LoadNewBulkCarrierList()
        {
            // Keys are cast to int so that the current and pre-2003 enums can share one
            // CachedDictionaryHolder<int> property. No Ebsn3D filter is applied here, so this list
            // includes every current notation.
            BulkCarrierList = new CachedDictionaryHolder<int>(() => EnumComboListHelper.GetValues<EnumClassNotationsBulk>(ClassNotationsBulk.ShortText).ToDictionary(x => (int)x.Key, y => y.Value));
            RaisePropertyChanged(ExpressionUtilities.GetName(() => BulkCarrierList));
        }

        public void LoadOldBulkCarrierList()
        {
            // The whole holder is replaced rather than its contents changed, so the notification
            // on the next line is what makes bindings pick up the pre-2003 list.
            BulkCarrierList = new CachedDictionaryHolder<int>(() => EnumComboListHelper.GetValues<ClassNotatationsBulkBefore2003.Types>(ClassNotatationsBulkBefore2003.ShortText).ToDictionary(x => (int)x.Key, y => y.Value));
            RaisePropertyChanged(ExpressionUtilities.GetName(() => BulkCarrierList));
        }
    }
}
