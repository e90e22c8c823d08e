/*
 * Backs a rules tab whose controls bind to one ApplicableRules object taken from a parent view
 * model, and keeps the dropdown lists, enable flags and visibility flags in step with it. The
 * constructor registers with the parent, builds one CachedDictionaryHolder per option list from
 * refresh delegates, and hooks the rule's PropertyChanged. Each rule change is routed to a handler
 * that refreshes the affected lists, may write derived values back to the rule inside an undo
 * scope, and raises PropertyChanged for the computed properties that depend on it. If the parent
 * has no rule, the constructor stops early and leaves nearly every field null. Dispose unhooks the
 * rule handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    /// <summary>
    /// Implements several tab interfaces at once, so the same instance also serves as the steel
    /// coil view model, where SteelCoilUIModel simply returns the rule.
    /// </summary>
    public class ApplicableRulesRv5TabViewModel : GALDALOR.Commons.Plugin.Model.Observable, IApplicableRulesRv5TabViewModel, ISteelCoilViewModel, IApplicableRulesTabViewModel, IDisposable
    {
        private readonly CachedDictionaryHolder<AdditionalNotation> _additionalNotationList;
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;

        private readonly ApplicableRulesBulkControlViewModel _bulkControlViewModel;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _containerList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _oilList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _roroList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _passengerList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _chemicalList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _liquefiedList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _compressedList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _nonSelfList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _fishList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _yachtList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _navalList;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _specialList;
        private readonly CachedDictionaryHolder<AdditionalNotation> _offshoreList;
        private readonly CachedDictionaryHolder<AdditionalNotation> _standbyList;
        private readonly CachedDictionaryHolder<AdditionalNotation> _liquefiedAdditionalList;
        private readonly CachedDictionaryHolder<GasFuelTankType> _gasFuelTankTypeList;
        private readonly CachedDictionaryHolder<BcliqCategory> _bcliqCategoryList;
        private readonly CachedDictionaryHolder<IceType> _iceTypeList;
        /// <summary>
        /// Turns the rule's ship type and additional notation into control states such as Holds,
        /// BallastHolds, NoMp and MaximumCargoDensity. DryCargoStrength_PropertyChanged copies
        /// those states back into the rule.
        /// </summary>
        private readonly RV5DryCargoControlStateProvider _dryCargoControlStateProvider;
        private readonly CachedDictionaryHolder<CorrosionAdditionType> _corrosionAdditionTypeList;
        private readonly CachedDictionaryHolder<ShipOperationType> _shipOperationTypeList;
        /// <summary>
        /// Holds three fixed entries pairing each grab loading type with its display text; it is
        /// assigned once in the constructor.
        /// </summary>
        private List<KeyValuePair<GrabLoadingIBxType, string>> _grabList;
        private bool _isEnabled;
        private readonly CachedDictionaryHolder<ShipTypeRv5> _dryCargoList;
        private readonly HandleVesselSelection _handleSelection = new HandleVesselSelection();
        /// <summary>
        /// Set once in the constructor from the parent's ApplicableRules. Every handler and
        /// computed property reads it, so all of them depend on the constructor having reached this
        /// assignment.
        /// </summary>
        private readonly ApplicableRules _rv5Rule;
        private bool _disposed;
        /// <summary>
        /// Left null until IsDirectCalculatedWaveLoadsEnabled is first read, then cached for the
        /// object's lifetime.
        /// </summary>
        private bool? _isDirectCalculatedWaveLoadsEnabled;

        public ApplicableRulesRv5TabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            try
            {
                // Runs before the null check on the rule, so the tab is registered with the parent
                // under GALRETO even when no rule exists.
                applicableRulesViewModel.Subscribe(RuleCategory.GALRETO, this);

                _applicableRulesViewModel = applicableRulesViewModel;
                _rv5Rule = applicableRulesViewModel.ApplicableRules;

				// With no rule, the constructor returns here, and the bulk control view model,
				// commands, state provider and every list holder stay null.
				if (_rv5Rule == null)
					return;

                _bulkControlViewModel = new ApplicableRulesBulkControlViewModel(applicableRulesViewModel.ApplicableRules, applicableRulesViewModel);
                
                ClassNotationSelectionCommand = new ApplicableRules_Rv5Tab_ClassNotationSelectionCommand(this);

                // Subscribed before any list exists; that is harmless only because nothing in the
                // constructor changes the rule after this point.
                _rv5Rule.PropertyChanged += _rv5Rule_PropertyChanged;

                _dryCargoControlStateProvider = new RV5DryCargoControlStateProvider();
                // Seeds the control states from the rule's current ship type and notation, so the
                // dry cargo controls match the loaded data before any change event arrives.
                _dryCargoControlStateProvider.ApplySelection(_rv5Rule.ShipTypeRv5, _rv5Rule.AdditionalNotation);

                // Each holder below keeps a delegate instead of a filled dictionary; the delegate
                // runs again whenever Refresh is called, so the lists follow the rule's current
                // state.
                var dictionaries = new VesselDictionaries(_rv5Rule);

                _dryCargoList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshDryCargo);
                _additionalNotationList = new CachedDictionaryHolder<AdditionalNotation>(dictionaries.RefreshAdditional);
                _roroList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshRoRo);
                _oilList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshOil);
                _passengerList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshPassenger);
                _containerList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshContainer);
                _chemicalList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshChemical);
                _liquefiedList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshLiquefied);
                _compressedList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshCompressed);
                _nonSelfList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshNonSelfPropelled);
                _fishList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshFish);
                _yachtList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshYacht);
                _navalList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshNaval);
                _specialList = new CachedDictionaryHolder<ShipTypeRv5>(dictionaries.RefreshSpecial);
                _offshoreList = new CachedDictionaryHolder<AdditionalNotation>(dictionaries.RefreshOffshore);
                _standbyList = new CachedDictionaryHolder<AdditionalNotation>(dictionaries.RefreshStandby);
                _liquefiedAdditionalList = new CachedDictionaryHolder<AdditionalNotation>(dictionaries.RefreshLiquefiedAdditional);
                _gasFuelTankTypeList = new CachedDictionaryHolder<GasFuelTankType>(dictionaries.RefreshGasFuelTankType);
                // Built straight from the enum's value and display pairs rather than from
                // VesselDictionaries, so this list does not depend on the rule.
                _bcliqCategoryList = new CachedDictionaryHolder<BcliqCategory>(() => EnumComboListHelper.GetValues<BcliqCategory>().ToDictionary(x => x.Key, y => y.Value));
                _iceTypeList = new CachedDictionaryHolder<IceType>(dictionaries.RefreshIceType);
                _corrosionAdditionTypeList = new CachedDictionaryHolder<CorrosionAdditionType>(dictionaries.RefreshMELVENIXCorrosionAdditionType);
                _shipOperationTypeList = new CachedDictionaryHolder<ShipOperationType>(() => EnumComboListHelper.GetValues<ShipOperationType>().ToDictionary(x => x.Key, y => y.Value));

                GrabList = new List<KeyValuePair<GrabLoadingIBxType, string>>()
                {
                    new KeyValuePair<GrabLoadingIBxType, string>(GrabLoadingIBxType.Ib1, "Grab(1-X)"),
                    new KeyValuePair<GrabLoadingIBxType, string>(GrabLoadingIBxType.Ib2, "Grab(2-X)"),
                    new KeyValuePair<GrabLoadingIBxType, string>(GrabLoadingIBxType.Ib3, "Grab(3-X)")
                };
                // The command receives the bulk control view model and a calculator over the
                // parent's ship data. Both dry cargo strength changes and grab notation changes
                // run it later.
                var grabWeightCalculator = new GrabWeightCalculator(applicableRulesViewModel.CsisShipData);
                GrabSelectedCommand = new ApplicableRules_BulkControl_GrabSelectedCommand(BulkControlViewModel, grabWeightCalculator);
            }
            catch (Exception ex)
            {
                // Any exception here is only printed, and construction carries on with whichever
                // fields were assigned before the throw.
                Console.WriteLine(ex.Message);
            }
        }

        public void AfterUndoRedo()
        {
            
        }
        public ApplicableRules_BulkControl_GrabSelectedCommand GrabSelectedCommand { get; private set; }

        public List<KeyValuePair<GrabLoadingIBxType, string>> GrabList
        {
            get { return _grabList; }
            private set
            {
                _grabList = value;
                RaisePropertyChanged(nameof(GrabList));
            }
        }

        /// <summary>
        /// Typed as the concrete provider so bindings can reach its individual control states.
        /// </summary>
        public RV5DryCargoControlStateProvider DryCargoControlStateProvider { get { return _dryCargoControlStateProvider; } }
        public CachedDictionaryHolder<ShipTypeRv5> DryCargoList { get { return _dryCargoList; } }
        /// <summary>
        /// These ship type lists are exposed as plain key and display pairs. The holders themselves
        /// are passed on to HandleVesselSelection.Handle in DryCargo_PropertyChanged.
        /// </summary>
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> RoRoList { get { return _roroList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> ContainerList { get { return _containerList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> OilList { get { return _oilList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> ChemicalList { get { return _chemicalList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> LiquefiedList { get { return _liquefiedList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> CompressedList { get { return _compressedList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> PassengerList { get { return _passengerList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> NonSelfList { get { return _nonSelfList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> FishList { get { return _fishList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> YachtList { get { return _yachtList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> NavalList { get { return _navalList; } }
        public IEnumerable<KeyValuePair<ShipTypeRv5, string>> SpecialList { get { return _specialList; } }
        public CachedDictionaryHolder<AdditionalNotation> AdditionalNotationList { get { return _additionalNotationList; } }
        public CachedDictionaryHolder<AdditionalNotation> OffshoreNotationList { get { return _offshoreList; } }
        public CachedDictionaryHolder<AdditionalNotation> StandbyNotationList { get { return _standbyList; } }
        public CachedDictionaryHolder<AdditionalNotation> LiquefiedAdditionalList { get { return _liquefiedAdditionalList; } }
        public CachedDictionaryHolder<GasFuelTankType> GasFuelTankTypeList { get { return _gasFuelTankTypeList; } }
        public CachedDictionaryHolder<BcliqCategory> BcliqCategoryList { get { return _bcliqCategoryList; } }
        public CachedDictionaryHolder<IceType> IceTypeList { get { return _iceTypeList; } }
        public CachedDictionaryHolder<CorrosionAdditionType> CorrosionAdditionTypeList { get { return _corrosionAdditionTypeList; } }
        public CachedDictionaryHolder<ShipOperationType> ShipOperationTypeList { get { return _shipOperationTypeList; } }
        
        /// <summary>
        /// Also raised at the end of DryCargo_PropertyChanged, because it is computed from the
        /// additional notation list that method refreshes.
        /// </summary>
        public bool HasAdditionalElements
        {
            get
            {
                // True when the list has two or more entries or holds any key other than None. A
                // list holding only None gives false, a single HC_A entry gives true, and an empty
                // list gives false.
                if (_additionalNotationList.Count > 1 || _additionalNotationList.Any(x => x.Key != AdditionalNotation.None))
                    return true;

                return false;
            }
        }

        public ApplicableRules_Rv5Tab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; private set; }

        public ApplicableRulesBulkControlViewModel BulkControlViewModel { get { return _bulkControlViewModel; } }
        public IApplicableRules Rv5Rule { get { return _rv5Rule; } }

        /// <summary>
        /// Read through the parent view model on every get; nothing in this class raises a change
        /// for it.
        /// </summary>
        public bool HoldsEnabled { get { return _applicableRulesViewModel.ApplicableRules.BulkCarrier == BulkClassNotation.BulkcarrierBcA; } }

        public CachedDictionaryHolder<BulkClassNotation> BulkCarrierList { get; private set; }

        /// <summary>
        /// Built anew on every get. SortedList orders the keys, so false, shown as Independent,
        /// always comes before true, shown as Between.
        /// </summary>
        public SortedList<bool, string> ArrangementBetweenFloorsList
        {
            get
            {
                var sortedList = new SortedList<bool, string>
                {
                    { false, "Independent" },
                    { true, "Between" }
                };
                return sortedList;
            }
        }

        public IApplicableRules SteelCoilUIModel => Rv5Rule;

        /// <summary>
        /// Raised from MaxStaticTorsionalMomentInput_PropertyChanged whenever the rule's input type
        /// changes.
        /// </summary>
        public bool IsMaxStaticTorsionalMomentGivenValue => Rv5Rule.MaxStaticTorsionalMomentInput == MaxStaticTorsionalMomentInputType.GiveValue;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }
        public bool IsVisible
        {
            // Both this flag and IsInactive read the application settings on every get, and no
            // change notification is raised for them.
            get { return !ShipDataSettings.Default.Rv5TabInvisible; }
        }
        public bool IsInactive
        {
            get { return ShipDataSettings.Default.Rv5TabInactive; }
        }
        public void Dispose()
        {
            // Removing the handler stops the rule's event from holding a reference to this view
            // model.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The else-if chain makes exactly one branch handle each event, chosen by matching the
        /// changed property name against the name obtained for one rule property.
        /// </summary>
        private void _rv5Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.ShipTypeRv5))
            {
                DryCargo_PropertyChanged();
            }
            else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.AdditionalNotation))
            {
                // A notation change only reruns the dry cargo strength logic when the rule reports
                // a dry cargo ship; other ship types ignore it here.
                if (_rv5Rule.IsDryCargo)
                    DryCargoStrength_PropertyChanged();
            }
            else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.MaxStaticTorsionalMomentInput))
            {
                MaxStaticTorsionalMomentInput_PropertyChanged();
            }
			else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.Grab2007))
            {
                GrabNotation_PropertyChanged();
			}
            else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.RuleVersion))
            {
                // A rule version change affects more state than any other property, so it
                // refreshes the ice and corrosion settings and the gas fuel tank list, then
                // notifies every version-dependent flag.
                RaisePropertyChanged(nameof(BetaValueVisible));

                UpdateIceClass();
                UpdateCorrosionAdditionType();
                _gasFuelTankTypeList.Refresh();
                RaisePropertyChanged(() => IsIACSpropertiesVisible);
                RaisePropertyChanged(() => IsIACSOreCarrierVisible);
                RaisePropertyChanged(() => IsNAABSANotationVisible);
                RaisePropertyChanged(() => IsSPMNotationVisible);
                RaisePropertyChanged(() => GasFuelTankTypeList);
                RaisePropertyChanged(() => IsGasFuelTankTypeVisible);
            }
            else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.UseBetaRuleValue))
            {
                RaisePropertyChanged(nameof(BetaValueEnabled));
            }
            else if (e.PropertyName == ExpressionUtilities.GetName(() => _rv5Rule.IsIGCLoadsAllowed))
            {
                // The gas fuel tank choices are rebuilt from the rule, so a change to the IGC
                // loads flag must refresh them before the binding is notified.
                _gasFuelTankTypeList.Refresh();
                RaisePropertyChanged(() => GasFuelTankTypeList);
            }
        }

        /// <summary>
        /// Does nothing while the tab is disabled, so a version change made then leaves the ice
        /// list and the ice value as they were.
        /// </summary>
        private void UpdateIceClass()
        {
            if (IsEnabled)
            {
                // The list is refreshed first so that it already reflects the new version before
                // the value is checked.
                _iceTypeList.Refresh();
                // For example, a RuleVersion of 202108 with IceE selected resets Ice to None,
                // while 202107 keeps IceE.
                if (_rv5Rule.RuleVersion > 202107 && _rv5Rule.Ice == IceType.IceE)
                    _rv5Rule.Ice = IceType.None;

                _rv5Rule.UpdateIce();
                RaisePropertyChanged(nameof(IceTypeList));
            }
        }

        private void UpdateCorrosionAdditionType()
        {
            if (IsEnabled)
            {
                // The CSR corrosion addition is swapped for MELVENIX when the rule version changes
                // and the tab is enabled. Every other value is kept.
                if (_rv5Rule.CorrosionAdditionType == CorrosionAdditionType.CSR)
                    _rv5Rule.CorrosionAdditionType = CorrosionAdditionType.MELVENIX;
            }
        }
        public bool IsIACSpropertiesVisible
        {
            // Mirrors a rule flag; it is notified on rule version changes.
            get { return _rv5Rule.IsMelvenixRv5IACS2050; }
        }
        public bool IsIACSOreCarrierVisible
        {
            // Needs both the rule flag and the OreCarrier ship type, so it is notified on version
            // changes and again from DryCargo_PropertyChanged.
            get { return _rv5Rule.IsMelvenixRv5IACS2050 && _rv5Rule.ShipTypeRv5 == ShipTypeRv5.OreCarrier; }
        }

        private void MaxStaticTorsionalMomentInput_PropertyChanged()
        {
            RaisePropertyChanged(() => IsMaxStaticTorsionalMomentGivenValue);
        }

        /// <summary>
        /// Runs when the ship type changes. Only after the lists have been refreshed can
        /// HandleVesselSelection.Handle check the rule's current selections against them.
        /// </summary>
        public void DryCargo_PropertyChanged()
        {
            try
            {
                _additionalNotationList.Refresh();
                // The offshore and standby lists are filled only while they are empty, so after
                // their first fill they keep their contents across ship type changes. The other
                // three lists are rebuilt every time.
                if (_offshoreList.Count == 0)
                    _offshoreList.Refresh();
                if (_standbyList.Count == 0)
                    _standbyList.Refresh();
                _liquefiedAdditionalList.Refresh();
                _gasFuelTankTypeList.Refresh();

                // The rule changes that Handle makes are grouped in one undo scope. If Handle
                // throws, Complete is never reached and the exception ends up in the catch below.
                using (var scope = _applicableRulesViewModel.ApplicableRules.BeginUndoScope())
                {
                    HandleVesselSelection.Handle(_rv5Rule, AdditionalNotationList, RoRoList, ContainerList, ChemicalList, LiquefiedList,
                        CompressedList, PassengerList, NonSelfList, FishList, YachtList, NavalList, SpecialList,
                        OilList, OffshoreNotationList, StandbyNotationList, LiquefiedAdditionalList);
                    scope.Complete();
                }
                
                // Notifications are raised only for lists that ended up non-empty. A non-empty
                // notation list also reruns the dry cargo strength logic, because the chosen
                // notation may have changed.
                if (AdditionalNotationList.Count > 0)
                {
                    RaisePropertyChanged(() => AdditionalNotationList);
                    DryCargoStrength_PropertyChanged();
                }
                if (OffshoreNotationList.Count > 0)
                    RaisePropertyChanged(() => OffshoreNotationList);
                if (StandbyNotationList.Count > 0)
                    RaisePropertyChanged(() => StandbyNotationList);
                if (LiquefiedAdditionalList.Count > 0)
                    RaisePropertyChanged(() => LiquefiedAdditionalList);
                if (GasFuelTankTypeList.Count > 0)
                    RaisePropertyChanged(() => GasFuelTankTypeList);

                RaisePropertyChanged(() => HasAdditionalElements);

                RaisePropertyChanged(() => IsSBCNotationVisible);
                RaisePropertyChanged(() => IsNAABSANotationVisible);
                RaisePropertyChanged(() => IsIACSOreCarrierVisible);
                RaisePropertyChanged(() => IsBCLIQNotationVisible);
            }
            catch (Exception ex)
            {
                // Failures are printed, and any notifications after the throwing step are skipped.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Recomputes the control states from the current ship type and notation, writes them into
        /// the rule, and reruns the grab command, all inside one undo scope.
        /// </summary>
        private void DryCargoStrength_PropertyChanged()
        {
            try
            {
                using (var scope = _applicableRulesViewModel.ApplicableRules.BeginUndoScope())
                {
                    _dryCargoControlStateProvider.ApplySelection(_rv5Rule.ShipTypeRv5, _rv5Rule.AdditionalNotation);

                    if (_dryCargoControlStateProvider != null && DryCargoControlStateProvider.Holds != null && DryCargoControlStateProvider.BallastHolds != null)
                    {
                        _rv5Rule.IsMaxCargoDensity = DryCargoControlStateProvider.MaximumCargoDensity.Selected;
                        _rv5Rule.MaxCargoDensity = Convert.ToDouble(DryCargoControlStateProvider.MaximumCargoDensity.Value);

                        _rv5Rule.NoMp = DryCargoControlStateProvider.NoMp.Value;

                        _rv5Rule.Holds = DryCargoControlStateProvider.Holds.Value;
                        _rv5Rule.HasEmptyHolds = DryCargoControlStateProvider.Holds.Selected;
                        _rv5Rule.BallastHolds = DryCargoControlStateProvider.BallastHolds.Value;
                    }

                    // Rerun after the hold values are written, so the grab calculation sees the
                    // updated rule.
                    GrabSelectedCommand.Execute(null);

                    scope.Complete();
                    
                    // Both beta flags depend on the additional notation, so they are notified
                    // after the scope's changes are done.
                    RaisePropertyChanged(() => BetaRuleEnabled);
                    RaisePropertyChanged(() => BetaValueEnabled);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// True for exactly seven notations: HC_A, HC_B, HC_BE, HC_C, HC_M, OC_H and OC_M. Any
        /// other notation, None included, gives false.
        /// </summary>
        public bool BetaRuleEnabled
        {
            get
            {
                if (_rv5Rule.AdditionalNotation == AdditionalNotation.HC_A || _rv5Rule.AdditionalNotation == AdditionalNotation.HC_B || _rv5Rule.AdditionalNotation == AdditionalNotation.HC_BE || _rv5Rule.AdditionalNotation == AdditionalNotation.HC_C || _rv5Rule.AdditionalNotation == AdditionalNotation.HC_M || _rv5Rule.AdditionalNotation == AdditionalNotation.OC_H || _rv5Rule.AdditionalNotation == AdditionalNotation.OC_M)
                    return true;
                
                return false;
            }
        }
        
        /// <summary>
        /// For example, HC_A with UseBetaRuleValue false gives true. HC_A with UseBetaRuleValue
        /// true, or any notation outside the seven, gives false.
        /// </summary>
        public bool BetaValueEnabled
        {
            get
            {
                if (BetaRuleEnabled && !_rv5Rule.UseBetaRuleValue)
                    return true;

                return false;
            }
        }

        public bool BetaValueVisible
        {
            get
            {
                // The comparison is inclusive, so a RuleVersion of exactly 202007 shows the value.
                // The flag is notified on every rule version change.
                if (_rv5Rule.RuleVersion >= 202007)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Runs the grab command on its own whenever the rule's Grab2007 property changes, grouped
        /// in its own undo scope.
        /// </summary>
        private void GrabNotation_PropertyChanged()
        {
            try
            {
                using (var scope = _applicableRulesViewModel.ApplicableRules.BeginUndoScope())
                {
                    GrabSelectedCommand.Execute(null);
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public bool IsDirectCalculatedWaveLoadsEnabled
        {
            get
            {
                // The storage service is resolved and the marker file checked only on first read.
                // A file created or removed later is not noticed by this instance.
                if (_isDirectCalculatedWaveLoadsEnabled.HasValue == false)
                {
                    IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
                    string relativePath = Path.Combine(storageService.ServerRoot, "EnableDirectCalculatedWaveLoads.txt");

                    // The flag is decided only by whether the marker file exists; its contents are
                    // never read.
                    _isDirectCalculatedWaveLoadsEnabled = File.Exists(relativePath);
                }

                return _isDirectCalculatedWaveLoadsEnabled.Value;
            }
        }

        public string DirectCalculatedLoadsFileInfoString
        {
            get
            {
                // Builds the message on each get. When no plugin workspace is open, the path part
                // is an empty string.
                return "Wave load data from direct calculations must be located in: " + Environment.NewLine + DirectCalculatedLoadsFileString();
            }
        }

        /// <summary>
        /// Returns an empty string when the current workspace is missing or is not a
        /// PluginWorkspace; otherwise it returns the h5 file path under the client root and the
        /// workspace's relative path.
        /// </summary>
        public string DirectCalculatedLoadsFileString()
        {
            IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

            PluginWorkspace pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

            return pluginWorkspace == null ? "" : Path.Combine(pluginStorageService.ClientRoot, pluginWorkspace.RelativePath, "DirectCalculatedLoads.h5");
        }

        public bool DirectCalculatedLoadsFileExist
        {
            get
            {
                string filePath = DirectCalculatedLoadsFileString();

                // An empty path means no plugin workspace, so the result is false without touching
                // the file system.
                if (string.IsNullOrWhiteSpace(filePath))
                    return false;

                if (File.Exists(filePath))
                    return true;

                return false;
            }
        }

        public bool IsSBCNotationVisible
        {
            get
            {
                // Both dry cargo ships and MPV ships show this notation; it is notified from
                // DryCargo_PropertyChanged.
                if (_rv5Rule.ShipTypeRv5 == ShipTypeRv5.DryCargoShip || _rv5Rule.ShipTypeRv5 == ShipTypeRv5.MPVShip)
                    return true;

                return false;
            }
        }

        public bool IsNAABSANotationVisible
        {
            get
            {
                // All of these must hold: a version of at least 201907, mLrule of at most 90, and
                // a dry cargo or MPV ship type. With mLrule 90 it can show, with 90.5 it cannot. A
                // change to mLrule raises nothing here, so InvokeIsNAABSAVisible is the way to
                // refresh the binding.
                if (_rv5Rule.RuleVersion >= 201907 && _rv5Rule.CsisShipData.CVesselPrincipleDataAttr.mLrule <= 90)
                {
                    if (_rv5Rule.ShipTypeRv5 == ShipTypeRv5.DryCargoShip || _rv5Rule.ShipTypeRv5 == ShipTypeRv5.MPVShip)
                        return true;
                }

				return false;
            }
        }

        public bool IsSPMNotationVisible
        {
            get
            {
                // Comes from the ship data, not from the rule's own settings; it is notified on
                // version changes and through InvokeIsSPMVisible.
                return _rv5Rule.CsisShipData.IsSPMValid;
            }
        }

        public void InvokeIsSPMVisible()
        {
            RaisePropertyChanged(() => IsSPMNotationVisible);
        }

        public void InvokeIsNAABSAVisible()
        {
            RaisePropertyChanged(() => IsNAABSANotationVisible);
        }

        public bool IsLFLNotationVisible => true;

        /// <summary>
        /// The comparison is inclusive, so a RuleVersion of exactly 202507 shows the gas fuel tank
        /// type; it is notified on every version change.
        /// </summary>
        public bool IsGasFuelTankTypeVisible => _rv5Rule.RuleVersion >= 202507;

        /// <summary>
        /// Notified only from DryCargo_PropertyChanged, so a change to the ship data's flag alone
        /// does not update the binding.
        /// </summary>
        public bool IsBCLIQNotationVisible => _rv5Rule.CsisShipData.IsBCLIQValid;

        /// <summary>
        /// Only unhooks the rule handler. If the constructor returned early with no rule, _rv5Rule
        /// is null and there is no handler to unhook.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Once set, the flag makes repeat calls do nothing, so the handler is never removed
            // twice.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_rv5Rule != null)
                    _rv5Rule.PropertyChanged -= _rv5Rule_PropertyChanged;
            }
            
            _disposed = true;
        }
    }
}
