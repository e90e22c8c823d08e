/*
 * Holds the view-model state for the harmonised-rules tab, which is registered with the
 * applicable-rules view model under the CSR_H category and works on that view model's shared
 * ApplicableRules instance. It exposes cached combo dictionaries for bulk carrier notation, ice
 * type, corrosion addition type and ship operation type, and it creates the class-notation and
 * bulk-carrier selection commands. A PropertyChanged handler on the rule drives the follow-up
 * work. A RuleVersion change refreshes the ice options, fills in a default corrosion addition and
 * re-announces IACS visibility. A BulkCarrier change re-announces HoldsEnabled. The version-driven
 * updates act only while IsEnabled is true.
 */
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    public class ApplicableRulesHarmonisedTabViewModel : GALDALOR.Commons.Plugin.Model.Observable, IApplicableRulesHarmonisedTabViewModel, ISteelCoilViewModel, IGrabViewModel
    {
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;
        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private readonly ApplicableRules _harmonisedRule;
        private readonly CachedDictionaryHolder<IceType> _iceTypeList;
        private readonly CachedDictionaryHolder<CorrosionAdditionType> _corrosionAdditionTypeList;
        private readonly CachedDictionaryHolder<ShipOperationType> _shipOperationTypeList;
        private bool _isEnabled;

        public ApplicableRulesHarmonisedTabViewModel(ApplicableRulesViewModel applicableRulesViewModel) {
            applicableRulesViewModel.Subscribe(RuleCategory.CSR_H, this);
            _applicableRulesViewModel = applicableRulesViewModel;
            _harmonisedRule = applicableRulesViewModel.ApplicableRules;
            // The bulk control view model gets the same ApplicableRules instance as this tab, so
            // both edit one model.
            _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules, applicableRulesViewModel);

            ClassNotationSelectionCommand = new ApplicableRules_HarmonisedTab_ClassNotationSelectionCommand(this);

            // Same filter as the newer Melvenix list but also drops BulkcarrierBcBe, so it is
            // never offered on this tab.
            BulkCarrierList = new CachedDictionaryHolder<BulkClassNotation>(
                () => EnumComboListHelper.GetValues<BulkClassNotation>()
                    .Where(x => x.Key != BulkClassNotation.BulkcarrierBcBe && ((int) x.Key > 4 || x.Key == BulkClassNotation.None))
                    .ToDictionary(x => x.Key, y => y.Value));

            // The grab weight calculator is built from the parent's CsisShipData and is handed
            // only to the bulk carrier selection command.
            var grabWeightCalculator = new GrabWeightCalculator(applicableRulesViewModel.CsisShipData);
            BulkCarrierSelectionCommand = new ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand(this, grabWeightCalculator);

            var vesselDictionaries = new VesselDictionaries(_harmonisedRule);
            // The ice and corrosion lists are produced by a VesselDictionaries built over the same
            // rule; UpdateIceClass calls Refresh on the ice list when the rule version changes.
            _iceTypeList = new CachedDictionaryHolder<IceType>(vesselDictionaries.RefreshIceType);
            _corrosionAdditionTypeList = new CachedDictionaryHolder<CorrosionAdditionType>(vesselDictionaries.RefreshCSRCorrosionAdditionType);
            _shipOperationTypeList = new CachedDictionaryHolder<ShipOperationType>(() => EnumComboListHelper.GetValues<ShipOperationType>().ToDictionary( x => x.Key, y => y.Value));
            // Removing the handler before adding it keeps at most one attachment of this handler
            // on the rule.
            _harmonisedRule.PropertyChanged -= HarmonizedRules_PropertyChanged;
            _harmonisedRule.PropertyChanged += HarmonizedRules_PropertyChanged;
        }

        public void AfterUndoRedo()
        {
            
        }

        public ApplicableRules_HarmonisedTab_BulkCarrierSelectionCommand BulkCarrierSelectionCommand { get; private set; }

        /// <summary>
        /// A new list is built on each read; false sorts before true, so "Independent" comes first.
        /// </summary>
        public SortedList<bool, string> ArrangementBetweenFloorsList => new SortedList<bool, string>(){ {false , "Independent"},{ true, "Between"} };

        public IApplicableRules SteelCoilUIModel => _harmonisedRule;

        public ApplicableRules_HarmonisedTab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; private set; }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel => _bulkControlViewModel;

        public ApplicableRules HarmonisedRule => _harmonisedRule;

        public CachedDictionaryHolder<IceType> IceTypeList => _iceTypeList;

        public CachedDictionaryHolder<CorrosionAdditionType> CorrosionAdditionTypeList => _corrosionAdditionTypeList;

        public CachedDictionaryHolder<ShipOperationType> ShipOperationTypeList => _shipOperationTypeList;

        /// <summary>
        /// This is true only for the BcA notation; HarmonizedRules_PropertyChanged re-raises it
        /// whenever BulkCarrier changes.
        /// </summary>
        public bool HoldsEnabled => _applicableRulesViewModel.ApplicableRules.BulkCarrier == BulkClassNotation.BulkcarrierBcA; 

        public CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; private set; }

        public bool IsEnabled
        {
            get => _isEnabled;
            // The setter raises a notification even when the value is unchanged, and it refreshes
            // nothing by itself; it only gates the work done on later RuleVersion changes.
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Both values are read from settings on each get, and no change notification is raised for
        /// them.
        /// </summary>
        public bool IsVisible => !ShipDataSettings.Default.HarmonisedTabInvisible;
        public bool IsInactive => ShipDataSettings.Default.HarmonisedTabInactive;

        public void SetGrab(double grab)
        {
           _harmonisedRule.Grab = grab;
        }

        /// <summary>
        /// Any value that is not effectively zero counts as a selected grab, so SetGrab(0) clears
        /// the selection.
        /// </summary>
        public bool IsGrabSelected() {
            return !HarmonisedRule.Grab.IsEffectivelyZero();
        }

        /// <summary>
        /// The ice list is refreshed before the IceE check, and bindings are told to reread it only
        /// after UpdateIce has run.
        /// </summary>
        private void UpdateIceClass()
        {
            if (IsEnabled)
            {
                _iceTypeList.Refresh();

                // The comparison is strict, so version 202101 keeps IceE, while 202107 with IceE
                // is reset to None.
                if (_harmonisedRule.RuleVersion > 202101 && _harmonisedRule.Ice == IceType.IceE)
                {
                    _harmonisedRule.Ice = IceType.None;
                }

                _harmonisedRule.UpdateIce();
                RaisePropertyChanged(() => IceTypeList);
            }
        }
        
        /// <summary>
        /// Only an unset (None) value is replaced with CSR; any existing choice is kept.
        /// </summary>
        private void UpdateCorrosionAdditionType() {
            if (IsEnabled && _harmonisedRule.CorrosionAdditionType == CorrosionAdditionType.None)
            {
                _harmonisedRule.CorrosionAdditionType = CorrosionAdditionType.CSR;
            }
        }

        public bool IsIACSpropertiesVisible => _harmonisedRule.IsCsrHIACS2050;

        /// <summary>
        /// The two property checks are independent; the RuleVersion branch does not return, so it
        /// falls through to the BulkCarrier test.
        /// </summary>
        private void HarmonizedRules_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == ExpressionUtilities.GetName(() => _harmonisedRule.RuleVersion)) {
                UpdateIceClass();
                UpdateCorrosionAdditionType();
                RaisePropertyChanged(() => IsIACSpropertiesVisible);
            }

            // Any property other than BulkCarrier ends the handler here.
            if (e.PropertyName != ExpressionUtilities.GetName(() => _harmonisedRule.BulkCarrier))
            {
                return;
            }

            RaisePropertyChanged(() => HoldsEnabled);
        }
    }
}
