namespace GALDALOR.Nauticus.ShipData.Plugin.ViewModels.ApplicableRulesTabViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.ShipData.Plugin.Commands;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;
    using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils;
    using GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

    /// <summary>
    /// Handles OBBEBEX Offshore functionality for applicable rules.
    /// </summary>
    /// <seealso cref="GALDALOR.Commons.Plugin.Model.Observable" />
    /// <seealso cref="GALDALOR.Nauticus.ShipData.Plugin.ViewModels.IApplicableRulesObbeBexOffshoreTabViewModel" />
    /// <seealso cref="GALDALOR.Nauticus.ShipData.Plugin.ViewModels.IApplicableRulesTabViewModel" />
    public class ApplicableRulesObbeBexOffshoreTabViewModel :
        GALDALOR.Commons.Plugin.Model.Observable,
        IApplicableRulesObbeBexOffshoreTabViewModel
    {
        /// <summary>
        /// The applicable rules view model.
        /// </summary>
        private readonly IApplicableRulesViewModel _applicableRulesViewModel;

        /// <summary>
        /// The is enabled.
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// The OBBEBEX Offshore rule.
        /// </summary>
        private readonly ApplicableRules _obbeBexOffshoreRule;

        /// <summary>
        /// The unit type list.
        /// </summary>
        private Dictionary<int, string> _unitTypeList;

        /// <summary>
        /// The area type list.
        /// </summary>
        private Dictionary<int, string> _areaTypeList;

        /// <summary>
        /// The area type list drilling unit.
        /// </summary>
        private Dictionary<int, string> _areaTypeList_DrillingUnit;

        /// <summary>
        /// The area type list well intervention unit.
        /// </summary>
        private Dictionary<int, string> _areaTypeList_WellInterventionUnit;

        /// <summary>
        /// The area type list production and storage unit.
        /// </summary>
        private Dictionary<int, string> _areaTypeList_ProductionAndStorageUnit;

        /// <summary>
        /// The ice type list.
        /// </summary>
        private readonly CachedDictionaryHolder<IceType> _iceTypeList;

        /// <summary>
        /// The is production and storage unit.
        /// </summary>
        private bool _isProductionAndStorageUnit;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicableRulesObbeBexOffshoreTabViewModel"/> class.
        /// </summary>
        /// <param name="applicableRulesViewModel">The applicable rules view model.</param>
        public ApplicableRulesObbeBexOffshoreTabViewModel(ApplicableRulesViewModel applicableRulesViewModel)
        {
            try
            {
                // The tab registers with the parent view model before any field is set, so the
                // parent holds a reference even if a later step throws and the catch below
                // swallows it.
                applicableRulesViewModel.Subscribe(RuleCategory.OBBEBEX_Offshore, this);
                _applicableRulesViewModel = applicableRulesViewModel;

                _obbeBexOffshoreRule = applicableRulesViewModel.ApplicableRules;

                // Rule-set changes only reach this tab through this handler, which refreshes area
                // and ice choices while the tab is enabled.
                _obbeBexOffshoreRule.RuleSetChanged += applicableRules_RuleSetChanged;

                ClassNotationSelectionCommand = new ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand(this);

                // The stored area is read before the unit and area lists are built, because
                // setting SelectedUnitType below resets the area to the first entry of the new
                // list.
                int obbeBexOffshoreAreaOfOp = applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreAreaOfOperation;

                // Both lists must exist before SelectedUnitType is assigned, since its setter
                // calls UpdateAreaTypeList, which swaps _areaTypeList for one of the per-unit
                // lists.
                CreateUnitTypeList();
                CreateAreaTypeLists();

                SelectedShipType = applicableRulesViewModel.ApplicableRules.ShipTypeObbeBexOffshore;
                SelectedUnitType = applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreUnitType;

                // The saved area is restored only if the list chosen for the unit offers it;
                // otherwise the first key is used, which is 0 when the list is empty.
                if (_areaTypeList.ContainsKey(obbeBexOffshoreAreaOfOp))
                {
                    SelectedAreaType = obbeBexOffshoreAreaOfOp;
                }
                else
                {
                    SelectedAreaType = _areaTypeList.FirstOrDefault().Key;
                }

                var vesselDictionaries = new VesselDictionaries(_obbeBexOffshoreRule);
                // The ice list is created after SelectedUnitType is set, so any path that touches
                // _iceTypeList during that setter would find it null.
                _iceTypeList = new CachedDictionaryHolder<IceType>(vesselDictionaries.RefreshIceType);

                Conversion = applicableRulesViewModel.ApplicableRules.Conversion;
                AgeAtConversion = applicableRulesViewModel.ApplicableRules.AgeAtConversion;

                RaisePropertyChanged(nameof(UnitTypeList));
                RaisePropertyChanged(nameof(SelectedAreaType));
            }
            catch (Exception ex)
            {
                // Any failure during construction is only written to the console, leaving the tab
                // partly set up, for example with _iceTypeList still null.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the area types and notifies the view after an undo or redo.
        /// </summary>
        public void AfterUndoRedo()
        {
            // After undo or redo the model values may point to a different unit type, so the area
            // list is rebuilt before the view is told to re-read every bound property.
            UpdateAreaTypeList();

            RaisePropertyChanged(nameof(SelectedUnitType));
            RaisePropertyChanged(nameof(SelectedAreaType));
            RaisePropertyChanged(nameof(AreaTypeList));
            RaisePropertyChanged(nameof(UnitTypeList));
            RaisePropertyChanged(nameof(Conversion));
            RaisePropertyChanged(nameof(AgeAtConversion));
            RaisePropertyChanged(nameof(IceTypeList));
        }

        /// <summary>
        /// Handles the event that is raised when the rule set has changed.
        /// </summary>
        private void applicableRules_RuleSetChanged(object sender, EventArgs e)
        {
            // A disabled tab ignores rule-set changes; AfterUndoRedo or a later change brings its
            // lists up to date.
            if (IsEnabled)
            {
                UpdateAreaTypeList();

                RaisePropertyChanged(nameof(ShowOperationCriteria));

                // Order of the IceType has changed
                UpdateIceClass();
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected ship.
        /// This value is used for showing ice-class choices.
        /// </summary>
        public int SelectedShipType
        {
            get => _applicableRulesViewModel.ApplicableRules.ShipTypeObbeBexOffshore;

            set
            {
                _applicableRulesViewModel.ApplicableRules.ShipTypeObbeBexOffshore = value;
                RaisePropertyChanged(nameof(SelectedShipType));
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected unit.
        /// </summary>
        public int SelectedUnitType
        {
            get => _applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreUnitType;

            set
            {
                // Changing the unit and resetting the area happen in one undo scope, so a single
                // undo restores both together.
                using (var tr = _obbeBexOffshoreRule.BeginUndoScope())
                {
                    _applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreUnitType = value;

                    // Will also have to change Area type if Unit type is changed
                    UpdateAreaTypeList();

                    // The area is always reset to the first entry of the new list, even when the
                    // old area is also valid for the new unit.
                    SelectedAreaType = _areaTypeList.FirstOrDefault().Key;

                    // Without Complete the scope is left unfinished when it is disposed, and both
                    // model changes are recorded as one step only if it is reached.
                    tr.Complete();
                }

                RaisePropertyChanged(nameof(AreaTypeList));
                RaisePropertyChanged(nameof(SelectedAreaType));
                RaisePropertyChanged(nameof(SelectedUnitType));
            }
        }

        /// <summary>
        /// Gets or sets the type of the selected area.
        /// </summary>
        public int SelectedAreaType
        {
            get => _applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreAreaOfOperation;

            set
            {
                _applicableRulesViewModel.ApplicableRules.ObbeBexOffshoreAreaOfOperation = value;
                RaisePropertyChanged(nameof(SelectedAreaType));
            }
        }

        /// <summary>
        /// Gets the list of unit types.
        /// </summary>
        public Dictionary<int, string> UnitTypeList => _unitTypeList;

        /// <summary>
        /// Gets the list of area types.
        /// </summary>
        public Dictionary<int, string> AreaTypeList => _areaTypeList;

        /// <summary>
        /// Gets the ice type list.
        /// </summary>
        public CachedDictionaryHolder<IceType> IceTypeList => _iceTypeList;

        /// <summary>
        /// Determines whether [show operation criteria].
        /// </summary>
        public bool ShowOperationCriteria => _obbeBexOffshoreRule == null || _obbeBexOffshoreRule.RuleVersion < 202107;

        /// <summary>
        /// Creates the list of unit types
        /// </summary>
        private void CreateUnitTypeList()
        {
            if (_unitTypeList == null)
            {
                _unitTypeList = new Dictionary<int, string>();
            }
            else
            {
                _unitTypeList.Clear();
            }

            // Keys 0, 1 and 2 are the unit-type values that UpdateAreaTypeList tests; 0 and 2 are
            // matched directly and any other value is treated like 1.
            _unitTypeList.Add(0, ObbeBexOffshoreUnitTypeEnum.DrillingUnit.ToName());
            _unitTypeList.Add(1, ObbeBexOffshoreUnitTypeEnum.WellInterventionUnit.ToName());
            _unitTypeList.Add(2, ObbeBexOffshoreUnitTypeEnum.ProductionAndStorageUnit.ToName());
        }

        /// <summary>
        /// Creates the area type lists
        /// </summary>
        private void CreateAreaTypeLists()
        {
            if (_areaTypeList == null)
            {
                _areaTypeList = new Dictionary<int, string>();
            }
            else
            {
                _areaTypeList.Clear();
            }

            // The per-unit lists are cleared and refilled rather than replaced, because
            // _areaTypeList may point to one of them and must see the same instance.
            if (_areaTypeList_DrillingUnit == null)
            {
                _areaTypeList_DrillingUnit = new Dictionary<int, string>();
            }

            _areaTypeList_DrillingUnit.Clear();
            _areaTypeList_DrillingUnit.Add(0, ObbeBexOffshoreAreaOfOperationEnum.WorldwideOperation.ToName());
            // Keys are the stored area-of-operation values, so the same area keeps the same key in
            // every list, for example 4 and 5 in both the drilling and production lists.
            _areaTypeList_DrillingUnit.Add(4, ObbeBexOffshoreAreaOfOperationEnum.Maelstroem.ToName());
            _areaTypeList_DrillingUnit.Add(5, ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU.ToName());

            if (_areaTypeList_WellInterventionUnit == null)
            {
                _areaTypeList_WellInterventionUnit = new Dictionary<int, string>();
            }

            _areaTypeList_WellInterventionUnit.Clear();
            _areaTypeList_WellInterventionUnit.Add(1, ObbeBexOffshoreAreaOfOperationEnum.World_Wide_Excluding_Arctic_and_Antarctic.ToName());
            _areaTypeList_WellInterventionUnit.Add(2, ObbeBexOffshoreAreaOfOperationEnum.Self_Propelled.ToName());

            if (_areaTypeList_ProductionAndStorageUnit == null)
            {
                _areaTypeList_ProductionAndStorageUnit = new Dictionary<int, string>();
            }

            _areaTypeList_ProductionAndStorageUnit.Clear();
            _areaTypeList_ProductionAndStorageUnit.Add(3, ObbeBexOffshoreAreaOfOperationEnum.World_Wide_yellow.ToName());
            _areaTypeList_ProductionAndStorageUnit.Add(4, ObbeBexOffshoreAreaOfOperationEnum.Maelstroem.ToName());
            _areaTypeList_ProductionAndStorageUnit.Add(5, ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU.ToName());
        }

        /// <summary>
        /// Updates the list of area types.
        /// </summary>
        private void UpdateAreaTypeList()
        {
            // The newer rule versions build fresh single-entry lists instead of reusing the
            // per-unit ones, so the per-unit lists are left untouched.
            if (!ShowOperationCriteria)
            {
                if (SelectedUnitType == 0)
                {
                    _areaTypeList = new Dictionary<int, string>();
                    _areaTypeList.Add(5, ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU.ToName());
                    IsProductionAndStorageUnit = false;
                }
                else if (SelectedUnitType == 2)
                {
                    _areaTypeList = new Dictionary<int, string>();
                    _areaTypeList.Add(5, ObbeBexOffshoreAreaOfOperationEnum.OBBEBEX_RU.ToName());
                    IsProductionAndStorageUnit = true;
                }
                else
                {
                    _areaTypeList = new Dictionary<int, string>();
                    _areaTypeList.Add(1, ObbeBexOffshoreAreaOfOperationEnum.World_Wide_Excluding_Arctic_and_Antarctic.ToName());
                    IsProductionAndStorageUnit = false;
                }

                // A stored area not offered for this unit is replaced by the list's only entry,
                // for example an area of 0 becomes 5 for a drilling unit.
                if (!_areaTypeList.ContainsKey(SelectedAreaType))
                {
                    SelectedAreaType = _areaTypeList.FirstOrDefault().Key;
                }
            }
            else
            {
                if (SelectedUnitType == 0)
                {
                    // The field is pointed at the shared per-unit dictionary, not a copy, so the
                    // view binds directly to that instance.
                    _areaTypeList = _areaTypeList_DrillingUnit;
                    IsProductionAndStorageUnit = false;
                }
                else if (SelectedUnitType == 2)
                {
                    _areaTypeList = _areaTypeList_ProductionAndStorageUnit;
                    IsProductionAndStorageUnit = true;
                }
                else
                {
                    _areaTypeList = _areaTypeList_WellInterventionUnit;
                    IsProductionAndStorageUnit = false;
                }

                if (!_areaTypeList.ContainsKey(SelectedAreaType))
                {
                    SelectedAreaType = _areaTypeList.FirstOrDefault().Key;
                }
            }

            RaisePropertyChanged(nameof(AreaTypeList));
        }

        /// <summary>
        /// Refreshes the ice type list and updates ice class.
        /// The ice class rule may have changed as a result of the rule set.
        /// </summary>
        private void UpdateIceClass()
        {
            if (IsEnabled)
            {
                _iceTypeList.Refresh();

                // Ice class IceE is cleared for rule versions above 202107; exactly 202107 keeps
                // it.
                if (_obbeBexOffshoreRule.RuleVersion > 202107 && _obbeBexOffshoreRule.Ice == IceType.IceE)
                {
                    _obbeBexOffshoreRule.Ice = IceType.None;
                }

                // UpdateIce runs after the list refresh and the IceE reset, so it works from the
                // new ice choices.
                _obbeBexOffshoreRule.UpdateIce();

                // Update the goveraning ice class notation value
                RaisePropertyChanged(nameof(IceTypeList));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is production and storage unit.
        /// </summary>
        public bool IsProductionAndStorageUnit
        {
            get => _isProductionAndStorageUnit;

            set
            {
                _isProductionAndStorageUnit = value;
                RaisePropertyChanged(nameof(IsProductionAndStorageUnit));
                // IsTextBoxEnabled depends on this flag and Conversion, so both setters raise it.
                RaisePropertyChanged(nameof(IsTextBoxEnabled));
            }
        }

        /// <summary>
        /// Determines whether the unit has been converted from an existing ship. Required for (FPSO_FSU)
        /// </summary>
        public bool Conversion
        {
            get => _applicableRulesViewModel.ApplicableRules.Conversion;

            set
            {
                _applicableRulesViewModel.ApplicableRules.Conversion = value;
                RaisePropertyChanged(nameof(Conversion));
                RaisePropertyChanged(nameof(IsTextBoxEnabled));
            }
        }

        /// <summary>
        /// Gets or sets the age of the converted unit Required for (FPSO_FSU).
        /// </summary>
        public double AgeAtConversion
        {
            get => _applicableRulesViewModel.ApplicableRules.AgeAtConversion;

            set
            {
                _applicableRulesViewModel.ApplicableRules.AgeAtConversion = value;
                RaisePropertyChanged(nameof(AgeAtConversion));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled or not. This
        /// value is set to true in case the user is using OBBEBEX Offshore rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get => _isEnabled;

            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Gets a value whether tab is visible.
        /// </summary>
        public bool IsVisible => !ShipDataSettings.Default.ObbeBexOffshoreTabInvisible;

        /// <summary>
        /// Gets a value whether tab is inactive.
        /// </summary>
        public bool IsInactive => ShipDataSettings.Default.ObbeBexOffshoreTabInactive;

        /// <summary>
        /// Gets the ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand
        /// </summary>
        public ApplicableRules_ObbeBexOffshoreTab_ClassNotationSelectionCommand ClassNotationSelectionCommand { get; private set; }

        /// <summary>
        /// Gets the ApplicableRules_ObbeBexOffshoreTab (model).
        /// </summary>
        public ApplicableRules ObbeBexOffshoreRule => _obbeBexOffshoreRule;

        /// <summary>
        /// Determines if the TextBox for "Age at conversation" is enabled
        /// </summary>
        public bool IsTextBoxEnabled
        {
            get
            {
                // Age at conversion can be edited only for production and storage units (unit type
                // 2) that are marked as converted.
                return _isProductionAndStorageUnit && Conversion;
            }
        }

        /// <summary>
        /// Gets the applicable rules view model.
        /// </summary>
        public IApplicableRulesViewModel ApplicableRulesVM => _applicableRulesViewModel;
    }
}
