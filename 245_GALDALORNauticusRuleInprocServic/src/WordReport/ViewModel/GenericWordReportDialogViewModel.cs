/*
 * Backs a dialog that picks what goes into a transverse-bulkhead Word report and starts its
 * saving. Three option lists (model input, compartments and loads, and hidden calculated flags)
 * and the results element tree held by GenericWordReportContent feed a TransverseBulkheadReport.
 * That report is rebuilt whenever those inputs change, and it supplies the save command. When the
 * results tree is updated, leaf table and plot selections are captured by name path, kept in a
 * static cache under the workspace item id, and reapplied to the new tree. Saving asks for a file
 * name, then either goes through picture handling when a plot is selected or runs the report's
 * save command directly.
 */
namespace GALDALOR.Nauticus.RuleInprocService.WordReport.ViewModel
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Commands;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
    using GALDALOR.Nauticus.Hull.CrossSection;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.CsisWinNEO;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.RuleInprocService.Services;
    using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Input;

    public class GenericWordReportDialogViewModel : BaseDialogViewModel
    {
        // Static storage for element selections per workspace item key
        private static Dictionary<string, Dictionary<string, ElementSelectionState>> _selectionCache =
            new Dictionary<string, Dictionary<string, ElementSelectionState>>();
        /// <summary>
        /// These two lists are static, so they are built once and shared, checked states included,
        /// by every instance of this dialog in the process.
        /// </summary>
        private static ObservableList<PrescriptiveReportContent> _compLoadOptions;
        private static ObservableList<PrescriptiveReportContent> _modelInputOptions;
        /// <summary>
        /// Captured in the constructor from the constructing thread and handed to each new
        /// TransverseBulkheadReport.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext;
        private readonly ITransverseBulkheadResultsProvider _transverseBulkheadResultsProvider;
        /// <summary>
        /// Replaced by a new list on every UpdateCalculatedOptions call; it holds only hidden flag
        /// entries derived from the ship data.
        /// </summary>
        private ObservableList<PrescriptiveReportContent> _calculatedOptions;
        /// <summary>
        /// Replaced, never mutated, by UpdateCurrentReportType; its SaveReportCommand becomes the
        /// dialog's SaveReportCommand.
        /// </summary>
        private IReportType _currentReportType;
        /// <summary>
        /// Static snapshot of the top-level elements seen at the last tree update;
        /// OnGwrnResultsTreeUpdated reads selections from it before handing over to the base
        /// handler. The List constructor copies element references, so the elements themselves are
        /// shared with the tree they came from.
        /// </summary>
        private static List<GenericWordReportElement> _previousElementList;
        /// <summary>
        /// Created lazily by SaveGenericReportCommand and null until that property is first read,
        /// so the CanExecuteChanged raise on tree updates does nothing until then.
        /// </summary>
        private DelegateCommand _saveGenericReportCommand;

        public GenericWordReportDialogViewModel(
            IEventAggregator eventAggregator,
            RuleInprocService.Model.IWorkspaceFacade workspaceFacade,
            ITransverseBulkheadResultsProvider transverseBulkheadResultsProvider)
            : base(eventAggregator, workspaceFacade)
        {
            // The provider is required because UpdateCalculatedOptions calls it on every read of
            // CalculatedOptions and on every workspace item change.
            if (transverseBulkheadResultsProvider == null)
            {
                throw new ArgumentNullException(paramName: nameof(transverseBulkheadResultsProvider));
            }

            // SynchronizationContext.Current is null when the constructing thread has no context
            // installed; the value is passed on as is.
            _synchronizationContext = SynchronizationContext.Current;
            _transverseBulkheadResultsProvider = transverseBulkheadResultsProvider;
            _calculatedOptions = new ObservableList<PrescriptiveReportContent>();

            CurrentWorkspaceItem = _workspaceFacade.CurrentItem;
            // Builds the first report type and save command, so SaveReportCommand is set before
            // any binding reads it.
            EnsureReportCommandExists();

            if (ElementList != null && ElementList.Any())
            {
                // Seeds the snapshot only when the tree already has elements; otherwise the static
                // field keeps whatever an earlier instance left there.
                _previousElementList = new List<GenericWordReportElement>(ElementList);
            }
        }

        public ObservableList<PrescriptiveReportContent> CalculatedOptions
        {
            get
            {
                // Every read rebuilds the calculated flags from the current item's results and
                // replaces the report type, so each read returns a new list instance.
                UpdateCalculatedOptions();
                return _calculatedOptions;
            }

            set
            {
                _calculatedOptions = value;
            }
        }

        public ObservableList<PrescriptiveReportContent> CompLoadOptions
        {
            get
            {
                if (_compLoadOptions == null)
                {
                    _compLoadOptions = new ObservableList<PrescriptiveReportContent>();
                    // A header entry with IsItem false, then three selectable items;
                    // UpdateCalculatedOptions finds the first two by Id to enable or disable them,
                    // and the last starts disabled and is left out of the detailed preset because
                    // InDetailed is false.
                    _compLoadOptions.Add(new PrescriptiveReportContent { IsItem = false, Name = "Compartments and loads", Parent = _compLoadOptions });
                    _compLoadOptions.Add(new PrescriptiveReportContent { Id = "optListLoadCond", Name = "Loading conditions", Parent = _compLoadOptions });
                    _compLoadOptions.Add(new PrescriptiveReportContent { Id = "optListComp", Name = "Compartments", Parent = _compLoadOptions });
                    _compLoadOptions.Add(new PrescriptiveReportContent { Id = "optCrossSectCompOnly", IsEnabled = false, InDetailed = false, Name = "Compartments for current analysis only", Parent = _compLoadOptions });
                }

                return _compLoadOptions;
            }

            set
            {
                _compLoadOptions = value;
            }
        }

        public List<GenericWordReportElement> ElementList
        {
            get
            {
                // Reads and writes go straight through to GenericWordReportContent, which owns the
                // tree.
                return GenericWordReportContent.ElementList;
            }

            set
            {
                GenericWordReportContent.ElementList = value;
                // Rebuilds the report type so that the report and its save command are built with
                // the new list.
                UpdateCurrentReportType();
                RaisePropertyChanged("ElementList");
            }
        }

        public override List<GenericWordReportElement> Leaves
        {
            get
            {
                // Builds a fresh list on each read by appending each top-level element's Leaves in
                // order.
                List<GenericWordReportElement> list = new List<GenericWordReportElement>();
                foreach (var item in ElementList)
                {
                    list.AddRange(item.Leaves);
                }

                return list;
            }
        }

        public ObservableList<PrescriptiveReportContent> ModelInputOptions
        {
            get
            {
                if (_modelInputOptions == null)
                {
                    _modelInputOptions = new ObservableList<PrescriptiveReportContent>();
                    // Same layout as CompLoadOptions: a header, then items whose Ids are matched
                    // elsewhere; optDeepEqui is enabled or disabled by UpdateCalculatedOptions.
                    _modelInputOptions.Add(new PrescriptiveReportContent { IsItem = false, Name = "Model input", Parent = _modelInputOptions });
                    _modelInputOptions.Add(new PrescriptiveReportContent { Id = "optPosTransBulk", Name = "Positions of transverse bulkheads", Parent = _modelInputOptions });
                    _modelInputOptions.Add(new PrescriptiveReportContent { Id = "optDeepEqui", Name = "Deepest equilibrium waterline in damage condition", Parent = _modelInputOptions });
                    _modelInputOptions.Add(new PrescriptiveReportContent { Id = "optLayPlateStif", Name = "Layout of plates and stiffeners", Parent = _modelInputOptions });
                }

                return _modelInputOptions;
            }

            set
            {
                _modelInputOptions = value;
            }
        }

        protected override string DefaultFileNamePrefix
        {
            get { return "ReportTransverseBulkhead"; }
        }

        protected override IReportType CurrentReportType
        {
            get
            {
                return _currentReportType;
            }
        }

        public override bool HasContentSelected
        {
            get
            {
                // True when any table or plot leaf is selected or any entry in either option list
                // is checked.
                return (AnyTableSelectedRecursive(ElementList) ||
                        AnyPlotSelectedRecursive(ElementList) ||
                        (ModelInputOptions != null && ModelInputOptions.Any(mio => mio.IsChecked)) ||
                        (CompLoadOptions != null && CompLoadOptions.Any(clo => clo.IsChecked)));
            }
        }

        public bool HasResults
        {
            get
            {
                // Used together with HasContentSelected in the save command's CanExecute.
                return ElementList != null && ElementList.Any();
            }
        }

        protected override void OnCurrentWorkspaceItemChanged()
        {
            // Switching item rebuilds the calculated flags and the report type for the newly
            // current item.
            UpdateCalculatedOptions();
        }

        protected override void OnGwrnResultsTreeUpdated(GwrnResultsTreeUpdated message)
        {
            // Save current selections before updating the tree
            if (CurrentWorkspaceItem != null && _previousElementList != null && _previousElementList.Any())
            {
                // Selections come from the snapshot of the earlier tree and are stored under the
                // current item's id, replacing any earlier entry for that id.
                var currentSelections = ExtractLeafSelections(_previousElementList);
                string itemKey = GetWorkspaceItemKey(CurrentWorkspaceItem);
                _selectionCache[itemKey] = currentSelections;
            }

            // Selections were taken from the snapshot first because the existing comment above
            // marks this as the tree update; afterwards ElementList is read as the new tree.
            base.OnGwrnResultsTreeUpdated(message);

            // Notify UI that ElementList and Leaves have been updated
            RaisePropertyChanged("ElementList");
            RaisePropertyChanged("Leaves");
            RaisePropertyChanged("HasResults");

            // Restore selections for the new tree if we have saved selections for this item
            if (CurrentWorkspaceItem != null && ElementList != null && ElementList.Any())
            {
                string itemKey = GetWorkspaceItemKey(CurrentWorkspaceItem);
                // Matching is by name path, so a leaf whose own name or an ancestor's name changed
                // keeps its default selection, and leaves with no saved entry are left untouched.
                if (_selectionCache.TryGetValue(itemKey, out var savedSelections))
                {
                    RestoreLeafSelections(ElementList, savedSelections);
                }
            }

            // Rebuilt after restoring so the new report type is built around the current
            // ElementList.
            UpdateCurrentReportType();

            // Store a copy of the current ElementList for next comparison
            _previousElementList = ElementList != null ? new List<GenericWordReportElement>(ElementList) : null;

            // Raise CanExecuteChanged to re-evaluate button state
            _saveGenericReportCommand?.RaiseCanExecuteChanged();
        }

        public void SaveGenericReport()
        {
            this.ExecuteWithBusyCursor(() =>
            {
                var reportDirectory = GetOrCreateReportDirectory();
                // Builds a suffix from the top-level element names; elements "A" and "B" give
                // "_A_B", which GenerateTimestampedFileName combines with the
                // "ReportTransverseBulkhead" prefix.
                string elements = string.Empty;
                foreach (var element in ElementList)
                {
                    elements += "_" + element.Name;
                }

                var s = this.GenerateTimestampedFileName(this.DefaultFileNamePrefix, elements);
                // The dialog writes the chosen path into _reportFileName, which ContinueSaveReport
                // later passes to the save command; when it returns false nothing else happens.
                if (ShowSaveReportDialog(s, reportDirectory, out _reportFileName))
                {
                    // With any plot selected the save goes through
                    // ContinueWithPicturesOrSaveReport; otherwise the report is saved at once.
                    if (AnyPlotSelectedRecursive(ElementList))
                    {
                        this.ContinueWithPicturesOrSaveReport(-1);
                    }
                    else
                    {
                        this.ContinueSaveReport();
                    }
                }
            });
        }

        protected override void ContinueSaveReport()
        {
            // Does nothing when there is no command or it refuses the file name.
            if (SaveReportCommand != null && SaveReportCommand.CanExecute(_reportFileName))
            {
                SaveReportCommand.Execute(_reportFileName);
            }
        }

        private void EnsureReportCommandExists()
        {
            // Rebuilds only when either piece is missing, so an existing report type is left as
            // is.
            if (_currentReportType == null || _saveReportCommand == null)
            {
                UpdateCurrentReportType();
            }
        }

        private void UpdateCurrentReportType()
        {
            var isContentPrepared = false;
            // Carries the content-prepared flag over from the old command to the one created
            // below, so rebuilding the report type does not reset it.
            if (_saveReportCommand != null)
            {
                isContentPrepared = _saveReportCommand.IsReportContentPrepared;
            }

            // The report receives this exact list instance; UpdateCalculatedOptions replaces the
            // field and then calls back here, so the report gets the latest list.
            if (_calculatedOptions == null)
            {
                _calculatedOptions = new ObservableList<PrescriptiveReportContent>();
            }

            _currentReportType = new TransverseBulkheadReport(
                _synchronizationContext,
                ModelInputOptions,
                CompLoadOptions,
                _calculatedOptions,
                ElementList,
                _workspaceFacade);

            if (_currentReportType?.SaveReportCommand != null)
            {
                _currentReportType.SaveReportCommand.IsReportContentPrepared = isContentPrepared;
                // Assigning SaveReportCommand swaps the command that ContinueSaveReport and
                // SetReportContentPrepared use.
                SaveReportCommand = _currentReportType.SaveReportCommand;
            }
        }

        private string GetWorkspaceItemKey(IWorkspaceItem item)
        {
            // Every caller checks that the item is not null first; the id's string form is the
            // cache key.
            return item.Id.ToString();
        }

        // Helper method to save current selections
        private void SaveCurrentSelections()
        {
            // Unlike the tree-update handler, this reads the live ElementList, so it records the
            // state right after a preset has been applied.
            if (CurrentWorkspaceItem != null && ElementList != null && ElementList.Any())
            {
                var selections = ExtractLeafSelections(ElementList);
                string itemKey = GetWorkspaceItemKey(CurrentWorkspaceItem);
                _selectionCache[itemKey] = selections;
            }
        }

        // Helper class to store element selection state
        private class ElementSelectionState
        {
            /// <summary>
            /// Both nullable, matching the element properties they are copied from and written back
            /// to.
            /// </summary>
            public bool? IsSelected { get; set; }
            public bool? IsSelectedPlot { get; set; }
        }

        private Dictionary<string, ElementSelectionState> ExtractLeafSelections(List<GenericWordReportElement> elements)
        {
            var selections = new Dictionary<string, ElementSelectionState>();
            // The root level starts with an empty parent path, so top-level keys are bare element
            // names.
            ExtractLeafSelectionsRecursive(elements, "", selections);
            return selections;
        }

        private void ExtractLeafSelectionsRecursive(List<GenericWordReportElement> elements, string parentPath, Dictionary<string, ElementSelectionState> selections)
        {
            if (elements == null)
            {
                return;
            }

            foreach (var element in elements)
            {
                // Create path for this element
                var elementPath = string.IsNullOrEmpty(parentPath) ? element.Name : parentPath + "/" + element.Name;

                // Include summary marker in path if applicable
                if (element.IsSummary)
                {
                    // The suffix keeps a summary element's key apart from a same-named non-summary
                    // sibling, and its children's keys carry it too, as in "BH1 (summary)/P2".
                    elementPath += " (summary)";
                }

                // Check if this is a leaf (no children or has summary)
                if (element.Children == null || !element.Children.Any() || element.IsSummary)
                {
                    // Store the selection state for this leaf
                    selections[elementPath] = new ElementSelectionState
                    {
                        IsSelected = element.IsSelected,
                        IsSelectedPlot = element.IsSelectedPlot
                    };
                }

                // Recursively check children
                if (element.Children != null && element.Children.Any())
                {
                    ExtractLeafSelectionsRecursive(element.Children, elementPath, selections);
                }
            }
        }

        private void RestoreLeafSelections(List<GenericWordReportElement> elements, Dictionary<string, ElementSelectionState> savedSelections)
        {
            RestoreLeafSelectionsRecursive(elements, "", savedSelections);
        }

        private void RestoreLeafSelectionsRecursive(List<GenericWordReportElement> elements, string parentPath, Dictionary<string, ElementSelectionState> savedSelections)
        {
            if (elements == null)
            {
                return;
            }

            foreach (var element in elements)
            {
                // Create path for this element
                var elementPath = string.IsNullOrEmpty(parentPath) ? element.Name : parentPath + "/" + element.Name;

                // Include summary marker in path if applicable
                if (element.IsSummary)
                {
                    elementPath += " (summary)";
                }

                // Check if this is a leaf (no children or has summary)
                if (element.Children == null || !element.Children.Any() || element.IsSummary)
                {
                    // Restore the selection state if it exists
                    if (savedSelections.TryGetValue(elementPath, out var state))
                    {
                        // Both values are overwritten together, null states included.
                        element.IsSelected = state.IsSelected;
                        element.IsSelectedPlot = state.IsSelectedPlot;
                    }
                }

                // Recursively restore for children
                if (element.Children != null && element.Children.Any())
                {
                    RestoreLeafSelectionsRecursive(element.Children, elementPath, savedSelections);
                }
            }
        }

        private void UpdateCalculatedOptions()
        {
            _calculatedOptions = new ObservableList<PrescriptiveReportContent>();
            // Results for the current item are materialised once because they are enumerated
            // several times below.
            var transverseBulkheadResult = _transverseBulkheadResultsProvider.GetTransverseBulkheadResultsFor(CurrentWorkspaceItem).ToList();

            // With no results the calculated list stays empty and option enablement is left as it
            // was; the report type is still rebuilt to take the empty list.
            if (transverseBulkheadResult.Count == 0)
            {
                UpdateCurrentReportType();
                return;
            }

            CrossSectionComponent crossSectionComponent = new CrossSectionComponent();
            // From here on the cross section, ship data and rules come from the first result only,
            // while compartment and loading-condition availability looks at every result.
            crossSectionComponent.Ship = transverseBulkheadResult.Select(resultsList => resultsList.Ship.CsisShip).First();

            crossSectionComponent.LoadCrossectionExtents();
            var editCompartmentController = new EditCompartmentController { SelectedShip = crossSectionComponent.Ship, CrossSectionComponent = crossSectionComponent };
            // The compartment control gets a controller holding the first ship and its cross
            // section with loaded extents, then runs its enter, leave and after-leave steps in
            // that order, before the availability checks below.
            CompartmentsCtrl cs = new CompartmentsCtrl();
            cs.Controller = editCompartmentController;
            cs.EnterTab();
            cs.LeaveTab();
            cs.AfterLeave();

            // Compartments count as available if any result has MELVENIX RV5 or CSR-H
            // compartments.
            bool isCompartmentAvailable = transverseBulkheadResult.Select(resultsList => resultsList.Ship.Compartments.GetDNVRV5Compartments()).Any(results => results.Any()) ||
                transverseBulkheadResult.Select(resultsList => resultsList.Ship.Compartments.GetCSRHCompartments()).Any(results => results.Any());
            // First throws if the Id is absent, so these Ids must stay in step with those built in
            // the CompLoadOptions getter.
            CompLoadOptions.First(item => item.Id == "optListComp").IsEnabled = isCompartmentAvailable;

            // True when any result has loading conditions in either prescriptive load set;
            // otherwise the option is disabled.
            bool isLoadingConditionAvailable = transverseBulkheadResult.Select(resultsList => resultsList.Ship.Loads.DNVRV5Prescriptive.LoadingConditions).Any(results => results.Any()) ||
                                                transverseBulkheadResult.Select(resultsList => resultsList.Ship.Loads.CSRHPrescriptive.LoadingConditions).Any(results => results.Any());

            CompLoadOptions.First(item => item.Id == "optListLoadCond").IsEnabled = isLoadingConditionAvailable;

            // optDeepEqui is enabled only when the first ship's data is not IsCSR_H.
            bool isObbebex = !transverseBulkheadResult.Select(resultsList => resultsList.Ship.CsisShip.ShipData).First().IsCSR_H();
            ModelInputOptions.First(item => item.Id == "optDeepEqui").IsEnabled = isObbebex;

            CsisShipData csisShipData = transverseBulkheadResult.Select(r => r.Ship.CsisShip.ShipData).First();
            ApplicableRules applicableRules = transverseBulkheadResult.Select(r => r.Ship.ApplicableRules).First();
            bool isRV5 = csisShipData.IsGALRETO();
            bool isContainerRV5 = csisShipData.IsContainer();
            // Both rule flags also need isRV5; if IsContainerWithS11A is true but IsGALRETO is
            // false, isC201S11A is false and isNotContainerVesselS11A below becomes true.
            bool isC201S11A = applicableRules.IsContainerWithS11A && isRV5;
            bool isC201WithoutS11A = applicableRules.IsContainerWithoutS11A && isRV5;
            bool isOffshore = csisShipData.IsOBBEBEX_Offshore();

            // Each condition becomes a hidden entry whose IsChecked holds its value, mostly in
            // complementary pairs such as isContainerVessel and isNotContainerVessel.
            AddCalculatedOption("isContainerVessel", isContainerRV5);
            AddCalculatedOption("isNotContainerVessel", !isContainerRV5);
            AddCalculatedOption("isContainerVesselS11A", isC201S11A);
            AddCalculatedOption("isContainerVesselWithoutS11A", isC201WithoutS11A);
            AddCalculatedOption("isNotContainerVesselS11A", !isC201S11A);
            AddCalculatedOption("isOBBEBEXOffshoreRules", isOffshore);
            AddCalculatedOption("isNotOBBEBEXOffshoreRules", !isOffshore);

            // Rebuilds the report type so it takes the new _calculatedOptions list instance.
            UpdateCurrentReportType();
        }

        private void AddCalculatedOption(string id, bool isChecked)
        {
            // DoNotDisplay keeps the entry out of the visible options, and Parent points at the
            // list it is added to.
            _calculatedOptions.Add(new PrescriptiveReportContent { Id = id, DoNotDisplay = true, Parent = _calculatedOptions, IsChecked = isChecked });
        }

        public override void SetGwrDetailed()
        {
            if (CompLoadOptions == null || ModelInputOptions == null)
            {
                return;
            }

            // The detailed preset checks options flagged InDetailed and selects table and plot for
            // leaves that have them, then caches the result for the current item.
            SetOptionsChecked(CompLoadOptions, option => option.InDetailed);
            SetOptionsChecked(ModelInputOptions, option => option.InDetailed);
            SetLeafSelection(leaf => leaf.HasResultTable, leaf => leaf.HasResultPlot);
            SaveCurrentSelections();
        }

        public override void SetGwrSummary()
        {
            if (CompLoadOptions == null || ModelInputOptions == null)
            {
                return;
            }

            SetOptionsChecked(CompLoadOptions, option => option.InSummary);
            SetOptionsChecked(ModelInputOptions, option => option.InSummary);
            // The summary preset checks options flagged InSummary and selects only summary leaves
            // that have a table or plot.
            SetLeafSelection(leaf => leaf.IsSummary && leaf.HasResultTable, leaf => leaf.IsSummary && leaf.HasResultPlot);
            SaveCurrentSelections();
        }

        public override void UnselectAll()
        {
            if (CompLoadOptions == null || ModelInputOptions == null)
            {
                return;
            }

            // Clears every option and leaf, then caches the cleared state so a later tree update
            // restores it rather than older selections.
            SetOptionsChecked(CompLoadOptions, option => false);
            SetOptionsChecked(ModelInputOptions, option => false);
            SetLeafSelection(leaf => false, leaf => false);
            SaveCurrentSelections();
        }

        public ICommand SaveGenericReportCommand
        {
            get
            {
                if (_saveGenericReportCommand == null)
                {
                    // Re-evaluated when OnGwrnResultsTreeUpdated raises CanExecuteChanged; it
                    // needs selected content, a non-empty tree and an existing save command.
                    _saveGenericReportCommand = new DelegateCommand(() => SaveGenericReport(), () => HasContentSelected && HasResults && SaveReportCommand != null);
                }

                return _saveGenericReportCommand;
            }
        }

        protected override void SetReportContentPrepared(bool isPrepared)
        {
            // Sets the flag on the current save command only; UpdateCurrentReportType copies it
            // onto each new command.
            if (SaveReportCommand != null)
            {
                SaveReportCommand.IsReportContentPrepared = isPrepared;
            }
        }
    }
}
