/*
 * Backs the calculation list for the node selected in the project tree. It loads light
 * calculations from ParentTreeNode and keeps them in step through NodeChanged events. It also
 * exposes commands whose CanX properties gate the toolbar, and most of them first pass
 * CheckCurrentCalculationState. Opening goes from OpenCalculation to ActivateCalculation, which
 * picks native workflow activation, spreadsheet opening through OfficeManager, or a generic
 * launch. While an open is in flight its OID sits in _calculationsBeingOpened under _openingLock.
 * OfficeManager save and close events drive the copy to the database under ConcurrentSaveHelper's
 * semaphores and counters, which decide when UpdateUIWhenCalculationIsSavingWorker re-enables the
 * toolbar. A DispatcherTimer serves as a fallback reset.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Win.Interop;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.Update;
using GALDALOR.NMCP.WorkflowManager.Win;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using ResourceDictionary = System.Windows.ResourceDictionary;
using Window = System.Windows.Window;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// Dispose unsubscribes from the shared OfficeManager and the parent node. Until then, events
    /// from either keep reaching this instance, and the toolbar timer's Tick handler holds a
    /// reference to it.
    /// </summary>
    public class CalculationsViewModel : NotifyPropertyChangedBase, IPopupMessageOwner, IDisposable, ICalculationOpener
    {
        #region Fields

        /// <summary>
        /// Supplies Projects, ProjectNames and FilteredProjectNames. The name properties tolerate
        /// null, but both copy-to-project paths read Projects directly, so this must be set before
        /// they run.
        /// </summary>
        public ProjectsAndCalculationsViewModel ProjectsContext { get; set; }
        private bool _isLayoutSuspended;
        private TreeNode _parentTreeNode;
        private ObservableCollection<ILightCalculation> _calculations;
        private ILightCalculation _currentCalculation;
        private IList<ILightCalculation> _selectedCalculations;
        private IList<string> _showCalculationOptions;
        private string _showCalculationOption = "All";
        /// <summary>
        /// Holds the OIDs of calculations with an open in progress. It is read and changed only
        /// under _openingLock, because background tasks and OfficeManager handlers also remove
        /// entries. Every cancel, failure, timeout, success or close path removes the OID again;
        /// otherwise that calculation could not be reopened.
        /// </summary>
        private HashSet<Guid> _calculationsBeingOpened = new HashSet<Guid>();
        private readonly object _openingLock = new object();

        /// <summary>
        /// Started on the first concurrent save and stopped when the counters allow the toolbar
        /// back. If it is still running once ToolbarResetTimeoutSeconds have passed, it forces the
        /// toolbar on.
        /// </summary>
        private DispatcherTimer _toolbarResetTimer;
        /// <summary>
        /// Stamped each time a first save disables the toolbar. The timer measures the timeout from
        /// this moment, not from when the timer started.
        /// </summary>
        private DateTime _toolbarDisabledTime;
        /// <summary>
        /// With the 10-second tick the forced reset lands 120 to 130 seconds after the stamp. A
        /// tick at exactly 120 fails the strict greater-than test, and the next tick at 130 resets.
        /// </summary>
        private const int ToolbarResetTimeoutSeconds = 120;

        // Add disposal pattern to clean up event handlers and prevent memory leaks

        private bool _disposed = false;

        #endregion Fields

        #region Events

        public event ClosePopupMessageEventHandler ClosePopupMessage;
        public event ProjectRedirectEventHandler ProjectRedirect;
        public event ShowCopyOptionsEventHandler ShowCopyOptionsEvent;

        #endregion Events

        #region Properties
        /// <summary>
        /// While true, AddCalculation and OpenCalculation return immediately. PropertyChanged is
        /// raised only on a real change.
        /// </summary>
        public bool IsLayoutSuspended
        {
            get
            {
                return _isLayoutSuspended;
            }
            set
            {
                if (_isLayoutSuspended != value)
                {
                    _isLayoutSuspended = value;
                    OnPropertyChanged(nameof(IsLayoutSuspended));
                }
            }
        }


        /// <summary>
        /// Replacing the node first detaches NodeChanged from the old node, so a node left behind
        /// cannot change this list. A non-null node reloads the whole list through
        /// GetAllLightCalculations and attaches to that node. Null leaves an empty list.
        /// </summary>
        public TreeNode ParentTreeNode
        {
            get { return _parentTreeNode; }
            set
            {
                if (_parentTreeNode != null)
                {
                    _parentTreeNode.NodeChanged -= ParentTreeNode_NodeChanged;
                }
                _parentTreeNode = value;
                OnPropertyChanged(nameof(ParentTreeNode));
                if (_parentTreeNode != null)
                {
                    // This list is replaced by the out parameter. It only gives the variable a
                    // non-null starting value.
                    IList<string> failedProjects = new List<string>();

                    // Load calculations and track any failures
                    LightCalculations = new ObservableCollection<ILightCalculation>(_parentTreeNode.GetAllLightCalculations(out failedProjects));
                    // Attached after the initial load, so the handler only sees changes made after
                    // that snapshot.
                    _parentTreeNode.NodeChanged += ParentTreeNode_NodeChanged;

                    // Show error if any projects failed to load
                    Services.Util.ShowLoadingCalculationsFailureError(failedProjects);
                }
                else
                {
                    LightCalculations = new ObservableCollection<ILightCalculation>();
                }
            }
        }

        /// <summary>
        /// Mirrors tree edits in the flat list. Add inserts at the top, Remove deletes and persists
        /// the deletion, and Edit copies display fields onto the current item.
        /// </summary>
        private void ParentTreeNode_NodeChanged(NodeChangedEventArgs e)
        {
            //if the node change is to add a calc then need to refresh the lightcalculation for whole tree with inserting the new calc
            if (e == null)
            {
                // A null event argument is ignored.
                return;
            }
            switch (e.NodeChangedType)
            {
                case NodeChangedType.Add:
                    if (e.NewNode is ProjectsAndCalculations.Tree.CalculationNode treeNode)
                    {
                        var newcalc = treeNode?.LightCalculation;
                        // Duplicates are skipped by OID, so a calculation already in the list is
                        // neither inserted twice nor reselected. A null collection is created
                        // before the insert.
                        if (newcalc != null
                            && (LightCalculations == null || !LightCalculations.Any(lc => lc.Calculation.OID == newcalc.Calculation.OID)))
                        {
                            if (LightCalculations == null)
                            {
                                LightCalculations = new ObservableCollection<ILightCalculation>();
                            }
                            LightCalculations?.Insert(0, newcalc);
                            //select and focus the new item
                            SelectedCalculations = new List<ILightCalculation>() { newcalc };
                            CurrentCalculation = newcalc;
                        }
                        break;
                    }
                    break;

                case NodeChangedType.Remove:

                    //find the old calc with the same oid
                    if (e.OldNode is ProjectsAndCalculations.Tree.CalculationNode oldcalcNode)
                    {
                        var oldcalc = oldcalcNode?.LightCalculation;
                        // The removed item is found by OID, because the node's light calculation
                        // object may not be the instance held in this list.
                        if (oldcalc != null && LightCalculations != null && LightCalculations.Count > 0)
                        {
                            var cal = LightCalculations.FirstOrDefault(lc => lc.Calculation.OID == oldcalc.Calculation.OID);
                            if (cal != null)
                            {
                                var index = LightCalculations.IndexOf(cal);
                                LightCalculations.RemoveAt(index);

                                // CallBack is assigned with = here rather than +=, so any callback
                                // already set on the returned object is replaced by this selection
                                // update.
                                var backgroundSaving = Utility.BackgroundSaving;
                                backgroundSaving.CallBack = () =>
                                {
                                    //select the previous item, if there is not previous
                                    if (index > 0 && index < LightCalculations.Count)
                                    {
                                        CurrentCalculation = LightCalculations.ElementAt(index);
                                    }
                                    else if (index == LightCalculations.Count)
                                    {
                                        CurrentCalculation = LightCalculations.LastOrDefault();
                                    }
                                };
                                // The list entry is already gone at this point. The database
                                // delete then runs as a SavingType.Delete background save.
                                backgroundSaving.Save("Delete calculation", oldcalc.Calculation, SavingType.Delete);
                            }
                        }
                    }
                    break;

                case NodeChangedType.Edit:
                    //if the node change is to edit a calc, then need to focus on modified calc
                    if (e.OldNode is ProjectsAndCalculations.Tree.CalculationNode editedcalcNode)
                    {
                        // The fields come from e.Calculation but are written to
                        // CurrentCalculation, with no null check on it. An Edit event therefore
                        // needs the edited calculation to be the current selection.
                        if (e.Calculation != null)
                        {
                            //refresh the selected calc itself as the display contents are not auto refresh, so need to refresh manually
                            CurrentCalculation.Icon = e.Calculation.CalculationIcon;
                            CurrentCalculation.Status = e.Calculation.Status;
                            CurrentCalculation.Name = e.Calculation.CalculationName;
                            CurrentCalculation.ProductName = e.Calculation.ProductName;
                            CurrentCalculation.ToolVersion = e.Calculation.ToolVersion;
                            CurrentCalculation.LastModified = e.Calculation.LastModified;
                            CurrentCalculation.RuleEdition = e.Calculation.RuleEdition;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Removing an OID that is not present does nothing. The calculation argument must not be
        /// null.
        /// </summary>
        private void RemoveFromCalculationsBeingOpened(ICalculation calculation)
        {
            lock (_openingLock)
            {
                _calculationsBeingOpened.Remove(calculation.OID);
            }
        }

        /// <summary>
        /// The order matters. Icons are fixed and active flags synced before PropertyChanged, and
        /// only then is the first item selected, so the CurrentCalculation setter sees the synced
        /// state.
        /// </summary>
        public ObservableCollection<ILightCalculation> LightCalculations
        {
            get
            {
                return _calculations;
            }
            set
            {
                _calculations = value;

                // Fix icons for calculations in current project's tree
                // This ensures icons are correct after project switch while consumption proceeds in background
                Services.Util.FixCalculationIcons(value);

                // Sync IsActive state from persistent ObjectContainer.ActivatedCalculations
                // This ensures the toolbar correctly reflects whether calculations are open,
                // even after project switches when the LightCalculation is recreated fresh
                SyncCalculationActiveStates(value);

                OnPropertyChanged(nameof(LightCalculations));

                // A null or empty list leaves CurrentCalculation as it was rather than clearing
                // it.
                if (_calculations != null && _calculations.Count > 0)
                {
                    CurrentCalculation = _calculations.First();
                }
            }
        }
        /// <summary>
        /// The active flags come from ObjectContainer.ActivatedCalculations matched by OID, which
        /// outlives project switches. Both the model flag and the light flag are written only when
        /// they differ. Null is allowed and skips the sync.
        /// </summary>
        public ILightCalculation CurrentCalculation
        {
            get { return _currentCalculation; }
            set
            {
                _currentCalculation = value;
                if (_currentCalculation?.Calculation != null)
                {
                    bool isActiveInContainer = ObjectContainer.ActivatedCalculations
                        .Any(c => c.Key.OID == _currentCalculation.Calculation.OID);

                    // Project switches recreate light calculations with fresh flags, which is why
                    // the container is treated as the source of truth here.
                    if (_currentCalculation.Calculation.IsActive != isActiveInContainer)
                    {
                        _currentCalculation.Calculation.IsActive = isActiveInContainer;
                    }

                    if (_currentCalculation.IsActive != isActiveInContainer)
                    {
                        _currentCalculation.IsActive = isActiveInContainer;
                    }
                }

                // CRITICAL: Re-check save status when user switches calculations
                // The calculation might have been saved while toolbar was enabled,
                // but another save is in progress -> keep toolbar disabled
                EnsureToolbarStateMatchesSaveStatus();

                OnPropertyChanged(nameof(CurrentCalculation));
            }
        }
        /// <summary>
        /// IsMultipleCalculationsSelected is worked out only in this setter. Changing the list in
        /// place leaves it stale, so the selection must be replaced, not mutated.
        /// </summary>
        public IList<ILightCalculation> SelectedCalculations
        {
            get { return _selectedCalculations; }
            set
            {
                _selectedCalculations = value;
                OnPropertyChanged(nameof(SelectedCalculations));

                IsMultipleCalculationsSelected = _selectedCalculations != null && _selectedCalculations.Count > 1;
            }
        }

        ILightProjectProxy _currentProject { get; set; }
        /// <summary>
        /// A real change clears the current calculation and the parent node, which also empties the
        /// list and detaches NodeChanged. It then resets the toolbar if any save or database write
        /// is still counted.
        /// </summary>
        public ILightProjectProxy CurrentProject
        {
            get { return _currentProject; }
            set
            {
                // Setting the same proxy again does nothing, so bindings that write the value back
                // do not wipe the list.
                if (_currentProject != value) //only do the refreshing while project is changed
                {
                    _currentProject = value;
                    OnPropertyChanged(nameof(CurrentProject));

                    //remove current calculation
                    CurrentCalculation = null;
                    //cannot refresh current project and calculations here as this value is passed litterally from ProjectsAndCalculationsViewModel
                    ParentTreeNode = null;

                    ResetToolbarStateOnProjectSwitch();
                }
            }
        }
        public ObservableCollection<string> ProjectNames
        {
            get
            {
                return ProjectsContext?.ProjectNames;
            }
        }

        private IList<string> FilteredProjectNames
        {
            get
            {
                return ProjectsContext?.FilteredProjectNames;
            }
        }

        /// <summary>
        /// Each default entry must match one of the strings FilterCalculations compares against;
        /// any other entry filters out every item. A null or empty list is refilled with the
        /// defaults on the next read.
        /// </summary>
        public IList<string> ShowCalculationOptions
        {
            get
            {
                if (_showCalculationOptions == null || _showCalculationOptions.Count == 0)
                {
                    _showCalculationOptions = new List<string>() { "All", "Nauticus", "Tool Library", "Attachment" };
                }
                return _showCalculationOptions;
            }
            set
            {
                _showCalculationOptions = value;
            }
        }

        public string ShowCalculationOption
        {
            get
            {
                return _showCalculationOption;
            }
            set
            {
                // Null or empty values, and the current value, are ignored, so the view is only
                // refiltered on a real change.
                if (!string.IsNullOrEmpty(value) && _showCalculationOption != value)
                {
                    _showCalculationOption = value;
                    OnPropertyChanged(nameof(ShowCalculationOption));
                    FilterCalculations();
                }
            }
        }

        #endregion Properties

        #region Commands

        private ICommand _addCalculationCommand;
        /// <summary>
        /// Each command is built on first read and cached. Its predicate reads the matching CanX
        /// property whenever the command is asked whether it can run.
        /// </summary>
        public ICommand AddCalculationCommand
        {
            get
            {
                return _addCalculationCommand ?? (_addCalculationCommand = new DelegateCommand(AddCalculation,
                    () => { return CanAddCalculation; }));
            }
        }

        private ICommand _openCalculationCommand;
        public ICommand OpenCalculationCommand
        {
            get
            {
                return _openCalculationCommand ?? (_openCalculationCommand = new DelegateCommand(OpenCalculation,
                    () => { return CanOpenCalculation; }));
            }
        }

        private ICommand _editCalculationPropertiesCommand;
        public ICommand EditCalculationPropertiesCommand
        {
            get
            {
                return _editCalculationPropertiesCommand ?? (_editCalculationPropertiesCommand = new DelegateCommand(EditCalculationProperties,
                    () => { return CanEditCalculatinProperties; }));
            }
        }

        private ICommand _deleteCalculationCommand;
        public ICommand DeleteCalculationCommand
        {
            get
            {
                return _deleteCalculationCommand ?? (_deleteCalculationCommand = new DelegateCommand(DeleteCalculations,
                    () => { return CanDeleteCalculation; }));
            }
        }

        private ICommand _showCopyOptionsCommand;
        public ICommand ShowCopyOptionsCommand
        {
            get
            {
                return _showCopyOptionsCommand ?? (_showCopyOptionsCommand = new DelegateCommand(ShowCopyOptions,
                    () => { return CanCopyCalculations; }));
            }
        }


        private ICommand _copyCalculationCommand;
        public ICommand CopyCalculationCommand
        {
            get
            {
                // The async command wraps the Task returned by the copy, which catches and logs
                // its own exceptions.
                return _copyCalculationCommand ?? (_copyCalculationCommand = new AsyncDelegateCommand(CopyCalculationsToCurrentProject, () => { return CanCopyCalculations; }));
            }
        }

        private ICommand _copyToOtherProjectCommand;
        public ICommand CopyToOtherProjectCommand
        {
            get
            {
                return _copyToOtherProjectCommand ?? (_copyToOtherProjectCommand = new DelegateCommand(CopyCalculationsToOtherProject,
                    () => { return CanCopyToOther; }));
            }
        }

        private ICommand _showHistoryCommand;
        public ICommand ShowHistoryCommand
        {
            get
            {
                return _showHistoryCommand ?? (_showHistoryCommand = new DelegateCommand(ShowHistory,
                    () => { return CanShowHistory; }));
            }
        }

        private ICommand _importCalculationCommand;
        public ICommand ImportCalculationCommand
        {
            get
            {
                return _importCalculationCommand ?? (_importCalculationCommand = new DelegateCommand(ImportCalculation,
                    () => { return CanImportCalculation; }));
            }
        }

        private ICommand _exportCalculationCommand;
        public ICommand ExportCalculationCommand
        {
            get
            {
                return _exportCalculationCommand ?? (_exportCalculationCommand = new DelegateCommand(ExportCalculation,
                    () => { return CanExportCalculation; }));
            }
        }

        private ICommand _emailToSupportCommand;
        public ICommand EmailToSupportCommand
        {
            get
            {
                return _emailToSupportCommand ?? (_emailToSupportCommand = new DelegateCommand(EmailToSupport,
                    () => { return CanEmailToSupport; }));
            }
        }

        private ICommand _printCalculationCommand;
        public ICommand PrintCalculationCommand
        {
            get
            {
                return _printCalculationCommand ?? (_printCalculationCommand = new DelegateCommand(PrintCalculation,
                    () => { return CanPrintCalculation; }));
            }
        }

        #endregion Commands

        #region CanCommands

        /// <summary>
        /// Written only by the SelectedCalculations setter: true when more than one item is
        /// selected.
        /// </summary>
        internal bool IsMultipleCalculationsSelected { get; set; }

        ///<remarks>
        ///Add Calculation Button Enable when: Project State is Ongoing and there is a Current Project Selected on Project tree.
        ///<remarks>
        private bool CanAddCalculation
        {
            get
            {
                // The status is compared as the string form of ProjectStatus.Ongoing. The node
                // must also carry a TreeObject, because the add dialog works on that node.
                return CurrentProject != null
                    && CurrentProject.Status == ProjectStatus.Ongoing.ToString()
                    && ParentTreeNode != null
                    && ParentTreeNode.TreeObject != null;
            }
        }

        ///<remarks>
        ///Open Calculation Button Enable when: There is a Current Project and Current calculation Selected on Calculation tree.
        ///<remarks>
        private bool CanOpenCalculation
        {
            get
            {
                return CurrentCalculation != null && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Edit Calculation Button Enable when: Project State is Ongoing and there is a Current Calculaion Selected on Calculation tree.
        ///<remarks>
        private bool CanEditCalculatinProperties
        {
            get
            {
                return CurrentProject != null && CurrentProject.Status == ProjectStatus.Ongoing.ToString() && CurrentCalculation != null
                    && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Delete Calculation Button Enable when: Project State is Ongoing and there is a Current Calculaion Selected on Calculation tree and it is ongoing, not matter locked out or not.
        ///<remarks>
        private bool CanDeleteCalculation
        {
            get
            {
                // Only Draft calculations can be deleted. This does not exclude multiple
                // selection, because DeleteCalculations handles several items.
                return CurrentProject != null && CurrentProject.Status == ProjectStatus.Ongoing.ToString() &&
                    CurrentCalculation != null && CurrentCalculation.Status == CalculationStatus.Draft;
            }
        }

        ///<remarks>
        ///Copy Calculation Button Enable when: Project State is Ongoing and there is a Current Calculaion Selected on Calculation tree.
        ///<remarks>
        public bool CanCopyCalculations
        {
            get
            {
                return CurrentProject != null && CurrentProject.Status == ProjectStatus.Ongoing.ToString() 
                    && CurrentCalculation != null && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Copy Calculation To Other Project Button Enable when: is just a wrapper for Calculation and atleast have 2 ongoing Projects and there is a Current Project Selected on Project tree.
        ///<remarks>
        private bool CanCopyToOther
        {
            get
            {
                // Needs at least two filtered project names, the current one and a target. It does
                // not look at project status; the copy dialog lists only ongoing projects.
                return CurrentCalculation != null
                    && FilteredProjectNames != null && FilteredProjectNames.Count >= 2 && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Calculation History Button Enable when: Project State is Ongoing and Current Calculation Selected on Calculation tree.
        ///<remarks>
        private bool CanShowHistory
        {
            get
            {
                return CurrentProject != null && CurrentProject.Status == ProjectStatus.Ongoing.ToString() && CurrentCalculation != null
                    && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Import Calculation To Other Project Button Enable when: Project State is Ongoing and there is a Current Project Selected on Project tree.
        ///<remarks>
        private bool CanImportCalculation
        {
            get
            {
                return CurrentProject != null && CurrentProject.Status == ProjectStatus.Ongoing.ToString() && ParentTreeNode != null && ParentTreeNode.TreeObject != null;
            }
        }

        ///<remarks>
        ///Export Button Enable when: Project State is Ongoing and there is a Current Project Selected on Project tree.
        ///<remarks>
        private bool CanExportCalculation
        {
            get
            {
                // Depends only on the selection, with no project-status condition.
                return CurrentCalculation != null && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Email To Support Button Enable when: Project State is Ongoing and Current Calculation Seletcted on Calculation tree.
        ///<remarks>
        private bool CanEmailToSupport
        {
            get
            {
                return CurrentCalculation != null && !IsMultipleCalculationsSelected;
            }
        }

        ///<remarks>
        ///Print Button Enable when: Project State is Ongoing and Current Calculation Seletcted on Calculation tree.
        ///<remarks>
        private bool CanPrintCalculation
        {
            get
            {
                // Stays enabled with several items selected, because the report lists every
                // calculation in the list regardless of selection.
                return CurrentCalculation != null;
            }
        }

        public bool IsCopyCalculationEnabled
        {
            get
            {
                return CurrentCalculation != null;
            }
        }
        #endregion CanCommands

        #region Command implements

        /// <summary>
        /// Setting ParentTreeNode reloads the list and moves the NodeChanged subscription to the
        /// focused node.
        /// </summary>
        public void CurrentTreeNodeSelectionChangedHandler(object sender, TreeNodeSelectionChangedEventArgs e)
        {
            ParentTreeNode = e.NodeGotFocus;
        }

        /// <summary>
        /// Add calculation.
        /// </summary>
        private void AddCalculation()
        {
            if (IsLayoutSuspended)
                return;

            // Runs while the modal dialog is open. It inserts the new calculation at the top of
            // the parent node and refreshes both bindings.
            CalculationAddedUpdatedEventHandler calcAddedUpdatedHandler = (ILightCalculation c, bool isnew) =>
            {
                if (c != null)
                {
                    ParentTreeNode.InsertCalculation(0, c.Calculation);
                    OnPropertyChanged(nameof(LightCalculations));
                    OnPropertyChanged(nameof(CurrentCalculation));
                }
            };
            // OpenCalculationOwner passes this instance, an ICalculationOpener, to the dialog.
            var _addEditCalculationViewModel = new AddEditCalculationViewModel(ParentTreeNode) { OpenCalculationOwner = this };
            _addEditCalculationViewModel.CalculationAddedUpdated += calcAddedUpdatedHandler;
            AddEditCalculationView _addEditCalculationView = new AddEditCalculationView { DataContext = _addEditCalculationViewModel, Owner = Application.Current.MainWindow };
            _addEditCalculationView.ShowDialog();
        }

        /// <summary>
        /// Open calculation.
        /// </summary>
        private void OpenCalculation()
        {
            if (IsLayoutSuspended)
                return;

            // On true, CurrentCalculation and its Calculation are non-null, and openedBy, lockedBy
            // and offlineBy hold the current server state for ActivateCalculation.
            if (!CheckCurrentCalculationState(out string openedBy, out string lockedBy, out string offlineBy,
               CalculationOperationType.Open))
            {
                return;
            }

            // The already-open check also counts locked temp files. A stale in-progress marker is
            // cleared so that later opens are not blocked. A ToolType.Nauticus calculation has its
            // window brought forward instead of getting a message.
            if (CurrentCalculation.Calculation != null && IsCalculationAlreadyOpened(CurrentCalculation.Calculation))
            {
                lock (_openingLock)
                {
                    _calculationsBeingOpened.Remove(CurrentCalculation.Calculation.OID);
                }

                if(CurrentCalculation.Calculation.ToolType == ToolType.Nauticus)
                {
                    GALDALOR.NMCP.Common.Core.ExplorerService.ActivateCalculation(CurrentCalculation.Calculation.OID.ToString());
                }
                else
                {
                    MessageBox.Show(
                    $"The calculation '{CurrentCalculation.Name}' is already opened.",
                    "Calculation Already Open",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                }
                
                return;
            }

            // Any number of spreadsheet-based Library or Attachment calculations may be open
            // together, but only one of another format at a time.
            if ((CurrentCalculation.Calculation.ToolType == ToolType.Library ||
                 CurrentCalculation.Calculation.ToolType == ToolType.Attachment) &&
                !Services.Util.IsExcel(CurrentCalculation.Calculation))
            {
                var existingGenericCalcs = ObjectContainer.GetOpenedGenericCalculations();
                if (existingGenericCalcs.Any())
                {
                    MessageBox.Show(
                        $"A Tool library or Attachment calculation of non-Excel format has already been opened.\r\n\r\n" +
                        $"For Tool library or Attachment calculations, multiple Excel-based files can be opened and used simultaneously. For all other file formats, only one file can be opened and used at a time.",
                        $"Nauticus Machinery",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning
                    );
                    return;
                }
            }

            // Checking and adding in one lock means a second click on the same calculation, while
            // the first open is still running, only logs and returns.
            lock (_openingLock)
            {
                if (_calculationsBeingOpened.Contains(CurrentCalculation.Calculation.OID))
                {
                    new GALDALOR.NMCP.Common.Logger.Logger().Info(GetType(), $"Open operation already in progress for: {CurrentCalculation.Name}");
                    return;
                }
                _calculationsBeingOpened.Add(CurrentCalculation.Calculation.OID);
            }

            // Scope and ProjectName are stamped before activation, which reads them later.
            CurrentCalculation.Scope = CurrentProject.RealLightProject.Scope;
            if (CurrentCalculation.Calculation != null)
            {
                CurrentCalculation.Calculation.ProjectName = CurrentProject.ProjectName;
            }

            // Asks WPF to re-query every command so the buttons reflect the in-progress open.
            CommandManager.InvalidateRequerySuggested();

            // The finally block clears the marker and refreshes commands whether or not the
            // attachment open throws.
            if (CurrentCalculation.IsAttachment)
            {
                try
                {
                    OpenAttachment(CurrentCalculation.Attachment);
                }
                finally
                {
                    lock (_openingLock)
                    {
                        _calculationsBeingOpened.Remove(CurrentCalculation.Calculation.OID);
                    }

                    CommandManager.InvalidateRequerySuggested();
                }
            }
            else if (CurrentCalculation.IsCalculation)
            {
                // IsLightCalculationActivated returns false for Library and Attachment, so those
                // always take ActivateCalculation's full activation branch.
                ActivateCalculation(CurrentCalculation.Calculation,
                                         IsLightCalculationActivated(CurrentCalculation),
                                         openedBy,
                                         lockedBy, offlineBy);
            }

            // Runs after every branch, including one that returned early inside
            // ActivateCalculation, and copies the model's fields onto the list item.
            if (CurrentCalculation.Calculation != null)
            {
                RefreshCurrentCalculationProperties(CurrentCalculation, CurrentCalculation.Calculation);
            }
        }

        /// <summary>
        /// Also callable from the dialogs through ICalculationOpener. It purges inactive container
        /// entries, and for a calculation that is not active it reloads it, works out read-only
        /// status from the lock, offline and opened owners, and then dispatches by tool type and
        /// CLR-type lookup. Each cancel path removes the opening marker before returning.
        /// </summary>
        public void ActivateCalculation(ICalculation calculation, bool activated,
         string openedBy, string lockedBy,
         string offlineBy)
        {
            try
            {
                // Walks from the end so that removing by index does not shift entries not yet
                // visited.
                for (var i = ObjectContainer.ActivatedCalculations.Count - 1; i >= 0; --i)
                {
                    if (!ObjectContainer.ActivatedCalculations.ElementAt(i).Key?.IsActive ?? false)
                    {
                        ObjectContainer.RemoveActivatedCalculationAt(i);
                    }
                }

                if (calculation != null)
                {
                    if (!IsCalculationActivated(calculation) ||
                        !activated) // if this window is open in clinet side, then close it over server side, and the result should be activatedc=true and is_activate=false, need to check this case.
                    {
                        // Refresh loads fresh data before ProgID and ToolVersion are read for the
                        // type lookup.
                        calculation.Refresh();
                        var toolLibrary = ServiceContainer.Current.GetObject<ICalculationToolLibrary>();
                        var verStr = calculation.ToolVersion;
                        bool retcode = false;
                        // retcode is true when a CLR type exists for this ProgID and version. That
                        // type drives the synchronous workflow path below. A ToolType.Nauticus
                        // calculation without one is refused here.
                        var nativeType = toolLibrary.GetToolClrType(calculation.ProgID, verStr, out retcode);
                        if (!retcode && calculation.ToolType == ToolType.Nauticus)
                        {
                            MessageBox.Show("Cannot activate calculation.\r\nPlease use Data Convert tool to convert the calculation first.", "Activate calculation", MessageBoxButton.OK, MessageBoxImage.Warning);
                            RemoveFromCalculationsBeingOpened(calculation);
                            return;
                        }

                        // Owner names are compared to this upper-cased login with string.Compare
                        // ignoring case, so "abc" and "ABC" count as the same user.
                        var user = Environment.UserName.ToUpper();
                        var logonUser = ServiceContainer.Current.GetObject<IEmployee>(user);

                        // 1. Check calculation locking status:
                        // 1.1 It is locked by someone else -> ReadOnly
                        if (!string.IsNullOrEmpty(lockedBy) && string.Compare(lockedBy, user, true) != 0 &&
                            !logonUser.IsToolAdmin)
                        {
                            calculation.ReadOnly = true;

                            var lockedUser = ServiceContainer.Current.GetObject<IEmployee>(lockedBy);
                            if (MessageBox.Show($"This calculation is locked by {lockedUser}" +
                                                "\r\n\r\nChanges will not be saved", "Activate calculation",
                                    MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                            {
                                RemoveFromCalculationsBeingOpened(calculation);
                                return;
                            }
                        }

                        // 1.2 It is offline by someone else -> ReadOnly
                        if (!string.IsNullOrEmpty(offlineBy) && string.Compare(offlineBy, user, true) != 0)
                        {
                            calculation.ReadOnly = true;
                            var offlineUser = ServiceContainer.Current.GetObject<IEmployee>(offlineBy);
                            if (MessageBox.Show($"This calculation is offline by {offlineUser}" +
                                                "\r\n\r\nChanges will not be saved", "Activate calculation",
                                    MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                            {
                                RemoveFromCalculationsBeingOpened(calculation);
                                return;
                            }
                        }

                        // 2. Check calculation opening status:
                        // 2.1 If it is not opened then lock it.
                        if (!calculation.ReadOnly)
                        {
                            if (string.IsNullOrEmpty(openedBy))
                            {
                                calculation.OpenedBy = user;
                            }
                            else if (string.Compare(openedBy, user, true) != 0)
                            {
                                var openedUser = ServiceContainer.Current.GetObject<IEmployee>(openedBy);
                                if (logonUser.IsToolAdmin)
                                {
                                    var result = MessageBox.Show($"This calculation is opened by {openedUser}" +
                                                                 "\r\n\r\nDo you want to take control of it (otherwise, changes will not be saved)?", "Activate calculation",
                                        MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                                    if (result == MessageBoxResult.Cancel)
                                    {
                                        RemoveFromCalculationsBeingOpened(calculation);
                                        return;
                                    }

                                    if (result == MessageBoxResult.Yes)
                                    {
                                        calculation.OpenedBy = user;
                                    }
                                    else
                                    {
                                        calculation.ReadOnly = true;
                                    }
                                }
                                else
                                {
                                    if (MessageBox.Show($"This calculation is opened by {openedUser}" +
                                                        "\r\n\r\nChanges will not be saved", "Activate calculation",
                                            MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                                    {
                                        calculation.ReadOnly = true;
                                    }
                                    else
                                    {
                                        RemoveFromCalculationsBeingOpened(calculation);
                                        return;
                                    }
                                }
                            }
                        }

                        // Without a resolved CLR type, Library and Attachment calculations open
                        // through the progress-window paths: spreadsheet files through
                        // OfficeManager, all other formats as generic launches.
                        if (!retcode)
                        {
                            bool bLauchExplorer = false;
                            if (calculation.ToolType == ToolType.Nauticus)
                            {
                                // An empty ToolVersion counts as main version 0. Otherwise the
                                // main version string is converted to an int, so a ToolVersion
                                // whose main part is "5" gives 5, which is below 6.
                                int mainVersionNo = string.IsNullOrEmpty(calculation.ToolVersion) ? 0 : Convert.ToInt32(GALDALOR.NMCP.Common.Core.VersionService.GetMainVersion(calculation.ToolVersion));
                                if (mainVersionNo < 6)
                                {
                                    bLauchExplorer = true;
                                }
                            }

                            //if need to run Brix Explorer and another Brix Explorer has been launched
                            if (bLauchExplorer && _oldBrixExplorerLaunched)
                            {
                                MessageBox.Show(@"Please close opened calculation tools before activating a new one.", @"Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Information);
                                RemoveFromCalculationsBeingOpened(calculation);
                            }
                            else
                            {
                                if (bLauchExplorer)
                                {
                                    _oldBrixExplorerLaunched = true;
                                }

                                if (calculation.ToolType == ToolType.Library || calculation.ToolType == ToolType.Attachment)
                                {
                                    if (Services.Util.IsExcel(calculation))
                                    {
                                        ShowActivationProgressAndOpenCalculation(calculation);
                                    }
                                    else
                                    {
                                        ShowActivationProgressAndOpenGenericCalculation(calculation);
                                    }
                                }
                                else if (calculation.ToolType == ToolType.Nauticus)
                                {
                                    int mainVersionNo = ("" == calculation.ToolVersion ? 0 : Convert.ToInt32(GALDALOR.NMCP.Common.Core.VersionService.GetMainVersion(calculation.ToolVersion)));
                                    if (mainVersionNo < 6)
                                    {
                                        _oldBrixExplorerLaunched = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This path handles license and version checks, the workflow activity
                            // and clearing the marker itself.
                            ActivateNauticusCalculationSync(nativeType, calculation);
                        }
                    }
                    else if (calculation.ToolType == ToolType.Nauticus)// for activated brix calc, the window may be closed, so directly reopen it.
                    {
                        GALDALOR.NMCP.Common.Core.ExplorerService.ActivateCalculation(calculation.OID.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // The same log text is used whichever step failed. The user sees the exception
                // message.
                new Logger().Error(GetType(), "Failed to remove activated calculations", ex);
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The OID guard prevents a second container entry, since ActivateNauticusCalculationSync
        /// has just added the calculation.
        /// </summary>
        private void CalculationActivatedEvent(ICalculation calculation)
        {
            CurrentCalculation.Scope = CurrentProject.RealLightProject.Scope;
            if (!ObjectContainer.ActivatedCalculations.Any(a => a.Key.OID == calculation.OID))
            {
                ObjectContainer.AddActivatedCalculation(calculation);
            }
        }

        private void LoadComponentsCompletedEvent()
        {
        }

        private void OpenAttachment(IAttachment attachment)
        {
        }

        /// <summary>
        /// The return value tells the caller whether to stop opening. Yes upgrades and returns
        /// true. No returns false, after an in-place Shaft Alignment conversion where it applies,
        /// and opening continues on the old version. Cancel returns true. Any other result returns
        /// true only for main version 5.
        /// </summary>
        private bool UpdateVersion(ICalculation calc)
        {
            // MainVersion 5 and MinVersion 2 give "5.2", the version quoted in both prompt texts.
            string mainMinorVerNo = calc.MainVersion.ToString() + "." + calc.MinVersion.ToString();
            string upgradeModelPrompt = string.Format("Do you want to upgrade the selected calculation from version {0} to version {1}?",
                 mainMinorVerNo, GALDALOR.NMCP.Common.Core.VersionService.GetVersionInfo());
            string notReopenMessage = string.Format("The model will not be possible to open in version {0} if it is upgraded! It is better to duplicate it (copy/paste) before upgrading!", mainMinorVerNo);

            MessageBoxResult result = MessageBox.Show(
                $"{upgradeModelPrompt}{Environment.NewLine}{Environment.NewLine}{notReopenMessage}",
               "Activate Calculation",
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Warning);

            if (result == MessageBoxResult.Yes)
            {
                //check if it needs to be preprocessed before data convert 
                if (calc.MainVersion == 5)
                {
                    // For these three tools at main version 5, the stored XML is converted and
                    // written back before DataConvertManager runs.
                    if (calc.Tool == "Gear Rating"
                        || calc.Tool == "Gear Faceload"
                        || calc.Tool == "Shaft Alignment")
                    {
                        //Get current model
                        XmlDocument xmlDoc = new XmlDocument();
                        XmlDocument convertedXml = null;
                        // A null data stream leaves xmlDoc null, which is passed to the converter
                        // as is.
                        using (Stream modelXmlStream = calc.LoadDataToStream())
                        {
                            if (modelXmlStream != null)
                            {
                                xmlDoc.Load(modelXmlStream);
                            }
                            else
                            {
                                xmlDoc = null;
                            }
                        }

                        if (calc.Tool == "Gear Rating")
                        {
                            convertedXml = DataConvertService.ConvertGearRating(xmlDoc);
                        }
                        else if (calc.Tool == "Gear Faceload")
                        {
                            convertedXml = DataConvertService.ConvertGearFaceloadDistribution(xmlDoc);
                        }
                        else if (calc.Tool == "Shaft Alignment")
                        {
                            bool doneMandatory;
                            IList<string> warnings;
                            convertedXml = DataConvertService.ConvertShaftAlignment(xmlDoc, calc.ProjectName, "", calc.ModifiedBySignature, DateTime.Now.ToString(), out doneMandatory, out warnings);
                        }

                        // A null result from the converter leaves the stored data untouched.
                        if (convertedXml != null)
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                convertedXml.Save(ms);
                                calc.SaveDataFromStream(ms);
                            }
                        }
                    }
                }

                ILightCalculation tempLightCalc = LightCalculations.FirstOrDefault(c => c.Calculation.OID == calc.OID);
                DataConvertManager converter = new DataConvertManager(calc);
                converter.Convert();

                MessageBox.Show(string.Format("The calculation \"{0}\" was successfully upgraded to version {1}. \r\nPress the Open-button to open the calculation again.",
                    calc.CalculationName, GALDALOR.NMCP.Common.Core.VersionService.GetVersionInfo()),
                   "Upgrade calculation", MessageBoxButton.OK, MessageBoxImage.Information);

                calc.LastModified = DateTime.Now;
                // Assigning History replaces the existing text with one timestamped line.
                calc.History = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Version updated by " + Environment.UserName.ToUpper();
                try
                {
                    // Exceptions from queuing the background save are swallowed, so the success
                    // message shown above stands either way.
                    Utility.BackgroundSaving.Save("Upgrade calculation", calc, SavingType.Edit); //In new thread, so when the user is suggested to open calc again, it is already finished.
                }
                catch { }
                RefreshCurrentCalculationProperties(CurrentCalculation, calc);
                return true;
            }
            else if (result == MessageBoxResult.No)
            {
                //For shaft alignment only
                if (calc.Tool == "Shaft Alignment")
                {
                    // Applies to versions below 14.10 by (main, minor): 13.x and 14.9 qualify,
                    // 14.10 does not. The data is converted without bumping the version, and the
                    // open then goes ahead.
                    if (calc.MainVersion < 14 || ((calc.MainVersion == 14) && calc.MinVersion <= 9))
                    {
                        DataConvertManager converter = new DataConvertManager(calc);
                        converter.ConvertShaftAlignmentToV15WithoutUpdatingVersion();
                    }
                }
                return false;
            }
            else if (result == MessageBoxResult.Cancel)
            {
                return true;
            }
            else
            {
                if (calc.MainVersion == 5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies display fields from the model onto the list item, which does not refresh on its
        /// own.
        /// </summary>
        private void RefreshCurrentCalculationProperties(ILightCalculation oldCalc, ICalculation newCalc)
        {
            oldCalc.ToolVersion = newCalc.ToolVersion;
            oldCalc.Icon = newCalc.CalculationIcon;
            oldCalc.Status = newCalc.Status;
            oldCalc.Name = newCalc.CalculationName;
            oldCalc.ProductName = newCalc.ProductName;
            oldCalc.LastModified = newCalc.LastModified;
            oldCalc.RuleEdition = newCalc.RuleEdition;
        }

        /// <summary>
        /// The container, matched by OID, is checked first. The model's own IsActive flag is used
        /// only when the container has no entry.
        /// </summary>
        private bool IsCalculationActivated(ICalculation calculation) 
        {
            if (calculation == null)
            {
                return false;
            }

            if (ObjectContainer.ActivatedCalculations.Any(c => c.Key.OID == calculation.OID))
            {
                return true;
            }

            return calculation.IsActive;
        }
        
        /// <summary>
        /// Library and Attachment calculations always report false here, so they are never treated
        /// as already activated when passed to ActivateCalculation.
        /// </summary>
        private bool IsLightCalculationActivated(ILightCalculation lightCalculation)
        {
            if (lightCalculation == null || lightCalculation.ToolType == ToolType.Library || lightCalculation.ToolType == ToolType.Attachment)
            {
                return false;
            }

            return IsCalculationActivated(lightCalculation.Calculation);
        }

        /// <summary>
        /// Comprehensive check if a calculation is already opened
        /// Checks multiple sources:
        /// 1. In-memory ObjectContainer.ActivatedCalculations
        /// 2. Locked temp files for Tool Library and Attachment calculations
        /// </summary>
        private bool IsCalculationAlreadyOpened(ICalculation calculation)
        {
            if (calculation == null)
                return false;

            bool foundInMemory = ObjectContainer.ActivatedCalculations
                .Any(c => c.Key.OID == calculation.OID);

            if (calculation.ToolType == ToolType.Library || calculation.ToolType == ToolType.Attachment)
            {
                try
                {
                    string tempFolder = PathUtility.GetDataPath();
                    string[] tempFiles = null;

                    if (calculation.ToolType == ToolType.Library)
                    {
                        // Tool library pattern: {OID}_{CalculationName}.{ext}
                        tempFiles = Directory.GetFiles(tempFolder, $"{calculation.OID}_*.*");
                    }
                    else if (calculation.ToolType == ToolType.Attachment)
                    {
                        // Attachment pattern: {tempFolder}\{OID}\{FileName}.{ext}
                        // Get all files in the calculation subfolder
                        string calcFolder = Path.Combine(tempFolder, calculation.OID.ToString());
                        if (Directory.Exists(calcFolder))
                        {
                            tempFiles = Directory.GetFiles(calcFolder);
                        }
                    }

                    if (tempFiles != null && tempFiles.Length > 0)
                    {
                        // Check if any temp files are locked
                        foreach (string tempFile in tempFiles)
                        {
                            // A temp file held open by another process marks the calculation as
                            // open even when the container has no entry for it.
                            if (InteropHelper.IsFileLocked(tempFile))
                            {
                                new Logger().Info(GetType(),
                                    $"Found locked temp file, calculation is open: {tempFile}");
                                calculation.IsActive = true;
                                return true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    new Logger().Error(GetType(),
                        $"Failed to check temp files for calculation: {calculation.CalculationName}", ex);
                }
            }

            calculation.IsActive = foundInMemory;
            return foundInMemory;
        }

        /// <summary>
        /// Sync IsActive state from persistent ObjectContainer for all calculations in the list
        /// Called after project change when CalculationsViewModel is recreated
        /// This ensures the toolbar correctly enables/disables Close and Save buttons
        /// based on whether the calculation is actually open in Brix.Win
        /// </summary>
        private void SyncCalculationActiveStates(ObservableCollection<ILightCalculation> lightCalculations)
        {
            // A null list is ignored, so the LightCalculations setter can pass its value straight
            // in.
            if (lightCalculations == null) return;

            foreach (var lightCalc in lightCalculations)
            {
                if (lightCalc?.Calculation != null)
                {
                    // Each item is matched by OID against the container, which survives the
                    // recreation of light calculations on project switch.
                    bool isActiveInContainer = ObjectContainer.ActivatedCalculations
                        .Any(c => c.Key.OID == lightCalc.Calculation.OID);

                    // Update both ICalculation.IsActive and ILightCalculation.IsActive
                    // so toolbar commands (Close, Save) work correctly
                    if (lightCalc.Calculation.IsActive != isActiveInContainer)
                    {
                        lightCalc.Calculation.IsActive = isActiveInContainer;
                        if (lightCalc.IsActive != isActiveInContainer)
                        {
                            lightCalc.IsActive = isActiveInContainer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edit calculation properties.
        /// </summary>
        private void EditCalculationProperties()
        {

            // Edit has no unsaved-changes rule. It only needs the calculation to exist, and
            // reloads it when out of date.
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.Edit))
            {
                return;
            }

            AddEditCalculationViewModel _addEditCalculationViewModel = new AddEditCalculationViewModel(CurrentCalculation, ParentTreeNode) { OpenCalculationOwner = this };
            _addEditCalculationViewModel.CalculationAddedUpdated += (ILightCalculation c, bool isnew) =>
            {
                if (c != null)
                {
                    // The update goes back to the parent node, whose NodeChanged Edit event then
                    // refreshes CurrentCalculation's display fields.
                    ParentTreeNode?.UpdateCalculation(c.Calculation);
                }
            };
            AddEditCalculationView _addEditCalculationView = new AddEditCalculationView { DataContext = _addEditCalculationViewModel, Owner = Application.Current.MainWindow };
            _addEditCalculationView.ShowDialog();
        }
        
        /// <summary>
        /// Delete calculation.
        /// </summary>
        private void DeleteCalculations()
        {
            // Validation covers every selected item before anything is removed, so one blocked
            // item stops the whole batch.
            if (!ValidateSelectedCalculations(out string errorMsg))
            {
                MessageBox.Show(errorMsg, "Delete calculation(s)", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // A single item goes through DeleteCalculation, which runs the state check and the
            // admin prompts. Several items get one confirmation and no per-item state check.
            if (SelectedCalculations.Count == 1) //if only 1
            {
                DeleteCalculation();
                return;
            }

            if (MessageBox.Show(
                    "Deleting selected calculations?",
                    "Delete calculations",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            RemoveSelectedCalculations();
            ForceRefreshCalculations();
        }

        private bool ValidateSelectedCalculations(out string errorMsg)
        {
            errorMsg = string.Empty;

            if (SelectedCalculations == null || SelectedCalculations.Count == 0)
            {
                errorMsg = $"No Calculation is found or selected. {Environment.NewLine}{Environment.NewLine}Could not delete, please check your project and re-select calculation.";
                return false;
            }

            if (HasUndeletableCalculations(out errorMsg))
                return false;

            return true;
        }

        private void RemoveSelectedCalculations()
        {
            // The (parent node, item) pairs are built before any removal, so changes made by
            // RemoveCalculation cannot disturb the enumeration. Items whose node is not found are
            // skipped.
            foreach (var (treeNode, lc) in SelectedCalculations
                         .Select(lc => (treeNode: ParentTreeNode.FindNode(lc.Calculation.OID)?.Parent, lc))
                         .ToList())
            {
                treeNode?.RemoveCalculation(lc?.Calculation);
            }
        }

        private void ForceRefreshCalculations()
        {
            // The whole list is rebuilt from the node rather than patched, and setting it selects
            // the first item again.
            if (ParentTreeNode != null)
            {
                IList<string> failedProjects = new List<string>();
                LightCalculations = new ObservableCollection<ILightCalculation>(
                    ParentTreeNode.GetAllLightCalculations(out failedProjects));
                Services.Util.ShowLoadingCalculationsFailureError(failedProjects);
            }
        }

        /// <summary>
        /// Delete calculation.
        /// </summary>
        private void DeleteCalculation()
        {
            if (!CheckCurrentCalculationState(out var openedBy, out var lockedBy, out _,
                 CalculationOperationType.Delete))
            {
                return;
            }

            // An active calculation cannot be deleted, not even by a tool admin.
            if ((ObjectContainer.ActivatedCalculations.Any(c => CurrentCalculation.Calculation.OID == c.Key.OID)))
            {
                MessageBox.Show($"Deleting calculation is not allowed when it is activated.",
                        "Delete calculation",
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                return;
            }

            var user = Utility.LogonUser;
            var signature = user.Signature.ToUpper();
            // Owner names are compared exactly against the upper-cased signature here, unlike the
            // case-insensitive comparison in ActivateCalculation. A lock held by another user
            // blocks everyone except tool admins.
            if (lockedBy != "" && lockedBy != signature && !user.IsToolAdmin)
            {
                var lockedByUser = ServiceContainer.Current.GetObject<IEmployee>(lockedBy)?.ToString() ?? lockedBy;
                MessageBox.Show($"Calculation is locked by {lockedByUser}. Deleting is not allowed.",
                    "Delete calculation",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
                return;
            }

            if (openedBy != "" && openedBy != signature)
            {
                var openedByUser = ServiceContainer.Current.GetObject<IEmployee>(openedBy)?.ToString() ?? openedBy;
                if (!user.IsToolAdmin)
                {
                    MessageBox.Show($"Calculation is opened by {openedByUser}. Deleting is not allowed.",
                        "Delete calculation",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }

                // A tool admin may delete a calculation another user has open, after confirming.
                if (MessageBox.Show($"Calculation is opened by {openedByUser}. Are you sure to delete it?",
                    "Delete calculation",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return;
                }

                ParentTreeNode.RemoveCalculation(CurrentCalculation?.Calculation);
                OnPropertyChanged(nameof(LightCalculations));
                return;
            }

            if (MessageBox.Show("Deleting selected calculation?",
                "Delete calculation",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                ParentTreeNode.RemoveCalculation(CurrentCalculation?.Calculation);
                OnPropertyChanged(nameof(LightCalculations));
            }
        }

        private void CopyCalculationsToOtherProject()
        {
            // DragTo refuses calculations with unsaved changes, so the copied data matches what is
            // stored.
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.DragTo))
            {
                return;
            }

            // Only ongoing projects are offered as targets. The dialog also gets the filtered
            // names and the current project's name.
            var ongoingProjects = ProjectsContext.Projects
                .Where(p => p.Status == ProjectStatus.Ongoing.ToString())?.Select(p => p.ProjectName).ToList();

            CopyCalculationsViewModel viewModel = new CopyCalculationsViewModel()
            {
                ProjectNames = ongoingProjects,
                FilteredProjectNames = FilteredProjectNames,
                CurrentProjectName = CurrentProject?.ProjectName
            };

            CopyCalculationsView view = new CopyCalculationsView() { DataContext = viewModel };
            var result = view.ShowDialog();
            if (result == true)
            {
                CopyCalculationsViewModel copyCalcModel = view.DataContext as CopyCalculationsViewModel;
                if (copyCalcModel == null)
                {
                    return;
                }

                var projectProxy = ProjectsContext?.Projects?.FirstOrDefault(p => p.ProjectName == copyCalcModel.ProjectNameText);
                if (projectProxy != null)
                {
                    var originalCursor = Mouse.OverrideCursor;
                    try
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        // because this project doesn't refresh when selecting project tree
                        projectProxy.RefreshDataBase();

                        CopyCalculation(CurrentCalculation, projectProxy, copyCalcModel.IsRedirectNeeded);
                    }
                    catch (Exception ex)
                    {
                        new Logger().Error(GetType(), "Copy calculation to other project failed.", ex);
                    }
                    finally
                    {
                        Mouse.OverrideCursor = originalCursor;
                    }
                }
            }
        }

        /// <summary>
        /// Copy calculation.
        /// </summary>
        public ICalculation CopyCalculation(ICalculation calc)
        {
            // Returns null for a null argument, or when no project with exactly this ProjectName
            // resolves a light calculation. The first project that does is used.
            if (calc == null)
            {
                return null;
            }

            var targetProjects = ProjectsContext.Projects.Where(p => string.Equals(p.ProjectName, calc.ProjectName, StringComparison.Ordinal));
            foreach (var projectProxy in targetProjects)
            {
                var scope = projectProxy.RealLightProject?.Scope;
                var lightCalculation = GetLightCalculationFromScope(scope, calc);
                if (lightCalculation != null)
                {
                    // That overload checks the state of CurrentCalculation, not of this argument,
                    // and asks the user to confirm.
                    return CopyCalculation(lightCalculation, scope);
                }
            }

            return null;
        }

        private async Task CopyCalculation()
        {
            var currentCalc = CurrentCalculation?.Calculation;
            if (currentCalc == null)
                return;

            if (MessageBox.Show("Copy selected calculation?",
                    "Copy Calculation",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            if (ParentTreeNode == null)
                return;

            // Copies into the parent node's TreeObject, under the "Copy of" name built by the
            // tree-node overload.
            await CopyCalculation(ParentTreeNode, currentCalc);
        }

        /// <summary>
        /// Copy calculation.
        /// </summary>
        public ICalculation CopyCalculation(ILightCalculation lightCalc, IScope scope)
        {
            //Forbidden the case when scope is null, since there is none copy method in Scope or TreeObject base class.
            ICalculation ret = null;
            // Returns null when the state check fails, when either argument or its Calculation is
            // missing, or when the user declines. Otherwise it returns the new calculation, whose
            // save to the database is only queued.
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.DragTo))
            {
                return ret;
            }

            if (lightCalc != null && scope != null && lightCalc.Calculation != null &&
                MessageBox.Show("Copy selected calculation?",
                    "Copy Calculation",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                var orgCalc = lightCalc.Calculation;

                // The copy is named "Copy of ", the original name, a space, and the current time
                // formatted as yyyy-MM-dd THH-mm-ss.
                ICalculation copyCalc = scope.AddCalculation($"Copy of {orgCalc.CalculationName} {DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss")}");
                copyCalc.CopyCalculationData(orgCalc, true);
                copyCalc.ProjectName = scope.ParentProject?.Folder;

                var copyLc = ServiceContainer.Current.GetObject<ILightCalculation>(copyCalc);
                var backgroundSaving = Utility.BackgroundSaving;
                // Added with +=, so the view update runs alongside any callback already
                // registered. The list and the tree only show the copy after the add has been
                // saved.
                backgroundSaving.CallBack += () =>
                {
                    UpdateCopiedCalculationInCurrentView(copyCalc, copyLc, scope);
                };
                backgroundSaving.Save("Copy Calculation", copyCalc, SavingType.Add);

                ret = copyCalc;
            }

            return ret;
        }

        /// <summary>
        /// All three arguments must be non-null. The update is marshalled to the UI thread when
        /// called from elsewhere, because it changes a bound collection.
        /// </summary>
        private void UpdateCopiedCalculationInCurrentView(ICalculation copyCalc, ILightCalculation copyLc, IScope scope)
        {
            if (copyCalc == null || copyLc == null || scope == null)
            {
                return;
            }

            Action updateAction = () =>
            {
                copyLc.Scope = scope;
                Services.Util.FixIcon(copyLc);

                // The OID guard stops a second insert when the copy has already reached the list
                // by another route.
                if (LightCalculations != null && !LightCalculations.Any(lc => lc?.Calculation?.OID == copyCalc.OID))
                {
                    LightCalculations.Insert(0, copyLc);
                }

                ParentTreeNode?.InsertCalculation(0, copyCalc);

                CurrentCalculation = copyLc;
                OnPropertyChanged(nameof(LightCalculations));
                OnPropertyChanged(nameof(CurrentCalculation));
            };

            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(updateAction);
            }
            else
            {
                updateAction();
            }
        }
        
        /// <summary>
        /// Copy calculation.
        /// </summary>
        public string CopyCalculation(ILightCalculation lightCalc, ILightProjectProxy target, bool isRedirectNeeded)
        {
            string copyName = null;
            var scope = target?.RealLightProject?.Scope;
            if (scope != null && lightCalc.Calculation != null)
            {
                var calc = lightCalc.Calculation;

                copyName = calc.CalculationName;
                // The original name is kept unless the target already has a calculation with that
                // exact name. Then the current project name and a timestamp are appended: "Pump"
                // copied from project "P1" becomes "Pump P1 " followed by the time as yyyy-MM-dd
                // THH-mm-ss.
                if (scope.Calculations.Any(c => c.CalculationName == copyName))
                {
                    copyName = calc.CalculationName + " " + CurrentProject.ProjectName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss");
                }

                ICalculation copyCalc = scope.AddCalculation(copyName);
                copyCalc.CopyCalculationData(calc, true);

                ILightCalculation copyLc = ServiceContainer.Current.GetObject<ILightCalculation>(copyCalc);
                if (copyLc != null)
                {
                    copyLc.Scope = lightCalc.Scope; //set wrong lightproject so it can be reset when redirect
                    Services.Util.FixIcon(copyLc);

                    OnPropertyChanged(nameof(LightCalculations));

                    var backgroundSaving = Utility.BackgroundSaving;
                    backgroundSaving.CallBack += () =>
                    {
                        //Redirect to that project
                        if (!string.IsNullOrEmpty(copyName) & isRedirectNeeded && ProjectsContext != null)
                        {
                            ProjectsContext.CurrentProject = target;
                        }
                    };
                    backgroundSaving.Save("Copy Calculation", copyCalc, SavingType.Add);
                }
            }

            return copyName;
        }

        private async Task<ICalculation> CopyCalculation (TreeNode treeNode, ICalculation calc)
        {
            ICalculation ret = null;
            var treeObject = treeNode?.TreeObject;
            if (treeObject != null)
            {
                // The node's TreeObject must implement ITreeObjectAtomics, or the cast throws to
                // the caller. A null copy shows an error box and returns null.
                var copyCalc = await ((ITreeObjectAtomics)treeObject).CopyCalculationAsync(treeObject,
                    "Copy of " + calc.CalculationName + " " + DateTime.Now.ToString("yyyy-MM-dd THH-mm-ss"), calc);
                if (copyCalc != null)
                {
                    ret = copyCalc;

                    var backgroundSaving = Utility.BackgroundSaving;
                    backgroundSaving.CallBack += () =>
                    {
                        //just need to create the references between the ui and related structures, no need to fix icon as the icon just has been fixed and the ruleedition has no meaning here
                        treeNode.InsertCalculation(0, copyCalc);
                    };

                    backgroundSaving.Save("Add calculation", copyCalc, SavingType.Add);

                }
                else
                {
                    MessageBox.Show("Failed to copy calculation.", "Copy calculation", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            return ret;
        }      

        private void ShowCopyOptions()
        {
            // Only raises the event. The subscriber decides which copy command follows.
            ShowCopyOptionsEvent?.Invoke();
        }

        private async Task CopyCalculationsToCurrentProject()
        {
            try
            {
                // Exceptions here and in the copy are logged without a message box.
                if (!CheckCurrentCalculationState(out _, out _, out _,
                 CalculationOperationType.DragTo))
                {
                    return;
                }

                await CopyCalculation();
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), "Failed to copy calculation to current project.", ex);
            }
        }

        /// <summary>
        /// Show calculation history.
        /// </summary>
        private void ShowHistory()
        {
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.History))
            {
                return;
            }

            // An empty or missing history opens nothing and shows nothing.
            var history = CurrentCalculation.Calculation?.History;
            if (!string.IsNullOrEmpty(history))
            {
                RTFBuilder rtfBuilder = new RTFBuilder();
                rtfBuilder.AddHeadline("Calculation history\r\n");
                // Splitting on both CR and LF with empty entries removed turns "a\r\n\r\nb" into
                // the two lines "a" and "b".
                foreach (var line in history.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    rtfBuilder.AddText(line);
                }

                string saveFileName = Path.Combine(FileVisitor.GetTempPath(), "Report_WorkflowManagerCalculationHistory_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                // The RTF is written to a new file in the temp folder named after the current
                // time. A false result from Open means no viewer came up.
                var winOpened = rtfBuilder.Open(saveFileName);
                if (!winOpened)
                {
                    MessageBox.Show("Failed to open the report: " + saveFileName, "Open report", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Import calculation.
        /// </summary>
        private void ImportCalculation()
        {
            // The existing names go to the import dialog. LightCalculations must not be null here.
            var existingCalcNames = LightCalculations.Select(c => c.Name).ToList();
            ImportCalculationsViewModel viewModel = new ImportCalculationsViewModel(ParentTreeNode, existingCalcNames);
            viewModel.ImportCompleted += (object sender, ProjectObjectRefreshCompleted refreshCompletedEventType) =>
            {
            };
            ImportCalculationsView view = new ImportCalculationsView() { DataContext = viewModel };
            view.ShowDialog();
        }

        /// <summary>
        /// Export calculation.
        /// </summary>
        private void ExportCalculation()
        {
            // Export also refuses a calculation with unsaved changes, so the file matches what is
            // stored.
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.Export))
            {
                return;
            }

            //if there is no data
            if (CurrentCalculation.Calculation != null)
            {
                //for calculation with no attachement embedded
                if (CurrentCalculation.Calculation.Attachments == null || CurrentCalculation.Calculation.Attachments.Count == 0 ||
                    (CurrentCalculation.Calculation.Attachments.Count > 0 && CurrentCalculation.Calculation.Attachments.Any(c => c.Data == null)))
                {
                    MessageBox.Show("Calculation has no data to export.", "Export calculation", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                var filter = "XML files (*.xml)|*.xml";

                // guess the real attachement filter:
                string fileName = CurrentCalculation.Calculation.CalculationName;
                string attachmentType = "xml";
                if (CurrentCalculation.Calculation.ToolType == ToolType.Library ||
                    CurrentCalculation.Calculation.ToolType == ToolType.Attachment)
                {
                    fileName = Path.GetFileName(CurrentCalculation.Calculation.Attachments?.FirstOrDefault()?.FileName);
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        attachmentType = Path.GetExtension(fileName).Trim(new[] { ' ', '.' });
                    }
                }

                if (!string.IsNullOrEmpty(attachmentType) && string.Compare(attachmentType, "xml", true) != 0)
                {
                    filter = $"{attachmentType.ToUpper()} files (*.{attachmentType.ToLower()})|*.{attachmentType.ToLower()}";
                }
                filter += "|All files (*.*)|*.*";

                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog()
                {
                    FileName = fileName,
                    Title = "Save calculation",
                    DefaultExt = attachmentType,
                    Filter = filter
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    string exportedFolder = Path.GetDirectoryName(saveFileDialog.FileName);

                    // The folder and the chosen full path are both passed. ExportToFolder reports
                    // failure through errorMessage, which is shown as is.
                    if (!CurrentCalculation.Calculation.ExportToFolder(exportedFolder, saveFileDialog.FileName, out string errorMessage))
                    {
                        MessageBox.Show(errorMessage, "Export calculation", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    else
                    {
                        MessageBox.Show("The following calculation file was exported successfully:"
                                        + "\r\n" + saveFileDialog.FileName, "Export calculation", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }

            // Checked independently of the attachment branch above, so a calculation with both
            // kinds of data can show two save dialogs in a row.
            if (CurrentCalculation.XmlCalculation != null)
            {
                // The source file is named after the OID attribute with ".bin", under the per-user
                // application-data folder. It is copied byte for byte to the chosen path,
                // overwriting any existing file.
                string sourceFileName = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    @"MELVENIX\Machinery",
                    CurrentCalculation.XmlCalculation.GetAttribute("OID") + ".bin");
                if (!File.Exists(sourceFileName))
                {
                    MessageBox.Show("Calculation has no data to export.", "Export calculation", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog()
                {
                    Title = "Save calculation",
                    DefaultExt = "xml",
                    Filter = "XML files (*.xml)|*.xml"
                };

                if (saveFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        File.Copy(sourceFileName, saveFileDialog.FileName, true);
                        MessageBox.Show("The following calculation file was exported:"
                                    + "\r\n\r\n" + saveFileDialog.FileName, "Export calculation", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Failed to export calculation:\r\n" + ex.Message, "Export calculation", MessageBoxButton.OK, MessageBoxImage.Error);
                        new Logger().Error(GetType(), "Failed to export calculation", ex);
                    }
                }
            }
        }

        private void EmailToSupport()
        {
            if (!CheckCurrentCalculationState(out _, out _, out _,
            CalculationOperationType.EmailToSupport))
            {
                return;
            }

            // Only ToolType.Nauticus models can be mailed.
            if (CurrentCalculation.ToolType != ToolType.Nauticus)
            {
                MessageBox.Show("Mail function only supports Nauticus calculation.", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            using (var stream = CurrentCalculation.Calculation.LoadDataToStream())
            {
                if (stream == null || stream.Length == 0)
                {
                    MessageBox.Show("The current calculation has no content", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return; //there has message already when it's empty
                }

                //Provide it with file name + append version info
                string model = CurrentCalculation.Calculation.CalculationName;
                // The model is written under the per-user application-data folder as "<calculation
                // name>.xml". If an old file there cannot be deleted, a fresh temp file name is
                // used instead.
                var brixTemp = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"MELVENIX\Machinery\" + model + ".xml");

                if (File.Exists(brixTemp))
                {
                    try
                    {
                        System.IO.File.Delete(brixTemp);
                    }
                    catch (Exception)
                    {
                        brixTemp = FileVisitor.GetTempFileName();
                    }
                }

                try
                {
                    using (FileStream fs = File.Create(brixTemp, (int)stream.Length))
                    {
                        // Initialize the bytes array with the stream length and then fill it with data
                        byte[] bytesInStream = new byte[stream.Length];
                        stream.Read(bytesInStream, 0, bytesInStream.Length);
                        fs.Write(bytesInStream, 0, bytesInStream.Length);
                    }
                }
                catch (Exception ioe)
                {
                    new Logger().Error(GetType(), "Unable to write calculation to stream", ioe);
                    MessageBox.Show("Cannot get calculation model, please check the log file to get detailed information.", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                //send an email to support
                string company = Utility.GetCompanyName();

                try
                {
                    // The mail client is started through COM from its class id. Any failure,
                    // including a missing client, is caught below and reported as a warning.
                    var app = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    Microsoft.Office.Interop.Outlook.MailItem oMsg = app.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem) as Microsoft.Office.Interop.Outlook.MailItem;
                    if (oMsg == null) return;
                    oMsg.To = @"software.support@support.example";
                    oMsg.Subject = "Nauticus Machinery model file";
                    if (!string.IsNullOrEmpty(company))
                    {
                        // When a company name is set, it is appended to the subject after " - ".
                        oMsg.Subject = oMsg.Subject + " - " + company;
                    }

                    //Attachment
                    oMsg.Attachments.Add(brixTemp, Type.Missing, Type.Missing, Type.Missing);

                    //Display :  
                    oMsg.Display(Type.Missing);
                }
                catch (Exception ex)
                {
                    new Logger().Error(GetType(), "Cannot start outlook", ex);
                    MessageBox.Show("Cannot start mail outlook, please check the log file to get detailed information.", "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
        }

        private void PrintCalculation()
        {
            // A null builder means the current project has no ILightProject, and nothing is
            // printed.
            RTFBuilder rtfBuilder = GenerateCalculationRTF();
            if (rtfBuilder != null)
            {
                string saveFileName = Path.Combine(FileVisitor.GetTempPath(), "Report_WorkflowManager_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                var winOpened = rtfBuilder.Open(saveFileName);
                if (!winOpened)
                {
                    MessageBox.Show("Failed to open the report: " + saveFileName, "Open report", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private RTFBuilder GenerateCalculationRTF()
        {
            RTFBuilder rtfBuilder = null;
            if (CurrentProject?.RealLightProject is ILightProject lightProject)
            {
                rtfBuilder = new RTFBuilder() { Orientation = OrientationType.Landscape };
                rtfBuilder.SetHeader("", "", "MELVENIX\r\nNauticus Machinery" + "\r\n" + "Version " + GALDALOR.NMCP.Common.Core.VersionService.GetVersionInfo());
                rtfBuilder.AddText("Calculation report", true);
                rtfBuilder.AddHeadline("Project " + lightProject.ProjectName);
                rtfBuilder.AddText("\r\n");
                // Seven columns, whose widths add up to 105. Each row below supplies seven values
                // in the same order.
                RTFTable headerTable = rtfBuilder.AddTable();
                headerTable.AddColumn("<b>Name</b>", RTFAlignment.Left, RTFAlignment.Left, 18, 18);
                headerTable.AddColumn("<b>Reference</b>", RTFAlignment.Left, RTFAlignment.Left, 25, 25);
                headerTable.AddColumn("<b>Tool</b>", RTFAlignment.Left, RTFAlignment.Left, 13, 13);
                headerTable.AddColumn("<b>Version</b>", RTFAlignment.Left, RTFAlignment.Left, 12, 12);
                headerTable.AddColumn("<b>Modified by</b>", RTFAlignment.Left, RTFAlignment.Left, 13, 13);
                headerTable.AddColumn("<b>Modified date</b>", RTFAlignment.Left, RTFAlignment.Left, 12, 12);
                headerTable.AddColumn("<b>Status</b>", RTFAlignment.Left, RTFAlignment.Left, 12, 12);

                // Walks the full list, not the filtered view, so the report ignores the current
                // filter. Items that are not calculations are left out.
                foreach (ILightCalculation calc in this.LightCalculations)
                {
                    if (calc.IsCalculation)
                    {
                        headerTable.AddRow(new object[] { calc.Name, calc.ProductName, calc.Tool,
                            calc.ToolVersion, calc.ModifiedBy, calc.LastModified, calc.Status });
                    }
                }
                rtfBuilder.AddText("\r\n");
            }

            return rtfBuilder;
        }

        /// <summary>
        /// Check license.
        /// </summary>
        private bool CheckLicense(ICalculation calc, out string licenseMessage)
        {
            licenseMessage = string.Empty;
            string message = string.Empty;
            bool ret = Licence.CheckCalculationToolLicence(calc, out message);
            if (!string.IsNullOrEmpty(message))
            {
                licenseMessage = message;

                if (message.Contains("Licences are not configured yet"))
                {
                    licenseMessage += "\r\n\r\nPlease configure licenses in Settings.";
                }
            }
            else if (!ret)
            {
                string toolName = (calc != null) ? " for " + calc.Tool : "";
                licenseMessage = "Licence check failed" + toolName + ".";
            }

            return ret;
        }

        /// <summary>
        /// Filter calculations.
        /// </summary>
        private void FilterCalculations()
        {
            // When a new filter is applied,
            // a view is created by CollectionViewSource,we can sort and filtered the view.
            // CollectionView is the view of LightCalculations.

            var lightCalculationView = CollectionViewSource.GetDefaultView(LightCalculations);
            if (string.IsNullOrEmpty(ShowCalculationOption) || string.Compare(ShowCalculationOption, "All", true) == 0)
            {
                lightCalculationView.Filter = null;
            }
            else
            {
                // The predicate reads ShowCalculationOption on each evaluation instead of
                // capturing it, so it always uses the current option. An option matching none of
                // the branches hides every item.
                lightCalculationView.Filter = item =>
                {
                    if (item is ILightCalculation temp)
                    {
                        if (string.Compare(ShowCalculationOption, "Nauticus", true) == 0)
                        {
                            return temp.ToolType == ToolType.Nauticus;
                        }
                        else if (string.Compare(ShowCalculationOption, "Tool Library", true) == 0)
                        {
                            return temp.ToolType == ToolType.Library;
                        }
                        else if (string.Compare(ShowCalculationOption, "Attachment", true) == 0)
                        {
                            return temp.ToolType == ToolType.Attachment;
                        }
                        else if (string.Compare(ShowCalculationOption, "All", true) == 0)
                        {
                            return true;
                        }
                    }

                    return false;
                };
            }

            // Refresh filter state and binding.
            lightCalculationView.Refresh();

            // Select the first item when select other filter
            if (!lightCalculationView.IsEmpty && CurrentCalculation == null)
            {
                lightCalculationView.MoveCurrentToFirst();
                CurrentCalculation = lightCalculationView.CurrentItem as ILightCalculation;
            }
        }

        /// <summary>
        /// Each selected item is reported once, for the first rule it breaks. Being active blocks
        /// everyone. Being locked or opened by another user blocks anyone but a tool admin. Two
        /// blocked items produce "Deleting calculation(s) is not allowed:" followed by lines such
        /// as "'A' is activated" and "'B' is locked out by 'XY'".
        /// </summary>
        private bool HasUndeletableCalculations(out string message)
        {
            message = string.Empty;
            if (SelectedCalculations == null || SelectedCalculations.Count == 0)
            {
                return false;
            }

            IList<string> warningList = new List<string>();
            var user = Utility.LogonUser;
            var signature = user.Signature.ToUpper();

            foreach (ILightCalculation lightCalc in SelectedCalculations)
            {
                string lockedBy = lightCalc.Calculation.LockedBy;
                string openedBy = lightCalc.Calculation.OpenedBy;

                if (ObjectContainer.ActivatedCalculations.Any(c => c.Key.OID == lightCalc.Calculation.OID))
                {
                    warningList.Add($"'{lightCalc.Name}' is activated");
                }
                else if (!string.IsNullOrEmpty(lockedBy) && lockedBy != signature && !user.IsToolAdmin)
                {
                    warningList.Add($"'{lightCalc.Name}' is locked out by '{lockedBy}'");
                }
                else if (!string.IsNullOrEmpty(openedBy) && openedBy != signature && !user.IsToolAdmin)
                {
                    warningList.Add($"'{lightCalc.Name}' is opened by '{openedBy}'");
                }
            }

            if (warningList.Count > 0)
            {
                // Aggregate is only reached with at least one warning, which it needs on a
                // non-empty list.
                message = $"Deleting calculation(s) is not allowed:\r\n\r\n{warningList?.Aggregate((a, b) => $"{a}\r\n{b}")}";
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check the state of the current calculation before running an operation on it.
        /// </summary>
        private bool CheckCurrentCalculationState(out string openedBy, out string lockedBy, out string offlineBy,
            CalculationOperationType operationType)
        {
            openedBy = null;
            lockedBy = null;
            offlineBy = null;
            string operationName = EnumHelper.Description(operationType).ToLower() ?? "continue";

            try
            {
                if (CurrentCalculation == null || CurrentCalculation.Calculation == null)
                {
                    MessageBox.Show($"No Calculation is found or selected. {Environment.NewLine}{Environment.NewLine}Could not {operationName}, please check your project and re-select calculation.",
                        "Nauticus Machinery", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // The state is a flag set, so each condition below is tested with a mask.
                var state = CurrentCalculation.CheckCalculationState(out openedBy, out lockedBy, out offlineBy);

                // The unsaved-changes rule runs before the up-to-date test, so even an up-to-date
                // calculation with local edits is refused for copy and export.
                if (operationType == CalculationOperationType.DragTo || operationType == CalculationOperationType.Export)
                {
                    if (ObjectContainer.GetDirtyFlag(CurrentCalculation.Calculation))
                    {
                        MessageBox.Show($"There are unsaved changes in the calculation. {Environment.NewLine}{Environment.NewLine}Please save the calculation in 'Active Calculations' before proceeding.",
                            $"{operationName} Calculation", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }

                if ((state & CalculationState.Up_To_Date) == CalculationState.Up_To_Date)
                {
                    return true;
                }

                if ((state & CalculationState.Not_Found) == CalculationState.Not_Found)
                {
                    MessageBox.Show($"This calculation could not be found in database. {Environment.NewLine}{Environment.NewLine}It might have been deleted by other user. Please refresh the project and try again.",
                        "Calculation Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                try
                {
                    if ((state & CalculationState.Out_Of_Date) == CalculationState.Out_Of_Date)
                    {
                        CurrentCalculation.Reload();
                    }
                }
                catch (Exception ex)
                {
                    new Logger().Error(GetType(), "Failed to reload calculation.", ex);
                    MessageBox.Show($"Failed to load the calculation because of an error {ex.Message}. {Environment.NewLine}{Environment.NewLine}Please refresh and try again.",
                        "Calculation Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // State combinations not tested above also count as success.
                return true;
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), "Error checking current calculation state", ex);
                return false;
            }
        }

        #endregion Command implements

        #region Private methods

        /// <summary>
        /// Tries three lookups in order: the scope's own calculation with this OID wrapped by the
        /// service container, then a search of the scope's tree, then a wrapper around the given
        /// calculation. It returns null only for a null calc or when the container returns null.
        /// </summary>
        private ILightCalculation GetLightCalculationFromScope(IScope scope, ICalculation calc)
        {
            if (calc == null)
            {
                return null;
            }

            if (scope != null)
            {
                var calculation = scope.Calculations?.FirstOrDefault(c => c.OID == calc.OID);
                if (calculation != null)
                {
                    var lightCalculation = ServiceContainer.Current.GetObject<ILightCalculation>(calculation);
                    if (lightCalculation != null)
                    {
                        return lightCalculation;
                    }
                }

                var treeLightCalculation = GetLightCalculationFromTreeObject(scope, calc);
                if (treeLightCalculation != null)
                {
                    return treeLightCalculation;
                }
            }

            return ServiceContainer.Current.GetObject<ILightCalculation>(calc);
        }

        private ILightCalculation GetLightCalculationFromTreeObject(ITreeObject treeobject, ICalculation calc)
        {
            return GetLightCalculationFromTreeObject(treeobject, calc, 0);
        }

        /// <summary>
        /// Depth-first search through Functions; the first match wins. It stops with
        /// InvalidOperationException at depth 100, so a cycle in the tree fails fast instead of
        /// overflowing the stack.
        /// </summary>
        private ILightCalculation GetLightCalculationFromTreeObject(ITreeObject treeobject, ICalculation calc, int currentDepth)
        {
            const int MAX_RECURSION_DEPTH = 100;

            if (calc == null || treeobject == null)
            {
                return null;
            }

            if (currentDepth >= MAX_RECURSION_DEPTH)
            {
                throw new InvalidOperationException(
                    $"Maximum recursion depth ({MAX_RECURSION_DEPTH}) exceeded while searching for light calculation in tree structure. " +
                    "Possible circular reference detected.");
            }

            var lightCalculation = treeobject.LightCalculations?.FirstOrDefault(lc => lc.Calculation?.OID == calc.OID);
            if (lightCalculation != null)
            {
                return lightCalculation;
            }

            // search functions
            if (treeobject.Functions != null && treeobject.Functions.Count > 0)
            {
                foreach (var function in treeobject.Functions)
                {
                    var lc = GetLightCalculationFromTreeObject(function, calc, currentDepth + 1);
                    if (lc != null)
                    {
                        return lc;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Null-tolerant wrapper around the shared icon fix, for light calculations created here.
        /// </summary>
        private void FixIcon(ILightCalculation lightCalc)
        {
            if (lightCalc == null)
            {
                return;
            }

            Services.Util.FixCalculationIcon(lightCalc);
        }

        /// <summary>
        /// Show non-modal activation progress view with background Excel opening.
        /// Window-based progress view with ViewModel pattern for non-blocking UI.
        /// </summary>
        private async void ShowActivationProgressAndOpenCalculation(ICalculation calculation)
        {
            if (IsCalculationAlreadyOpened(calculation))
            {
                new Logger().Info(GetType(), $"Calculation '{calculation.CalculationName}' is already opened, skipping duplicate open.");
                RemoveFromCalculationsBeingOpened(calculation);
                return;
            }

            Window progressView = null;
            CalculationActivationProgressViewModel progressViewModel = null;

            // The progress window runs on its own STA thread with its own dispatcher, so it keeps
            // painting while the main thread opens the file.
            var windowThread = new System.Threading.Thread(() =>
            {
                progressViewModel = new CalculationActivationProgressViewModel
                {
                    ProjectName = CurrentProject.ProjectName,
                    CalculationName = calculation.CalculationName,
                    ReleaseStatusMessage = "Opening calculation..."
                };

                progressView = new CalculationActivationProgressView()
                {
                    DataContext = progressViewModel
                };

                // Closing the window shuts down that thread's dispatcher, which ends
                // Dispatcher.Run and lets the thread exit.
                progressView.Closed += (s, e) =>
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
                };

                progressView.Show();

                System.Windows.Threading.Dispatcher.Run();
            });

            windowThread.SetApartmentState(System.Threading.ApartmentState.STA);
            // A background thread does not keep the process alive if the application exits with
            // the window still open.
            windowThread.IsBackground = true;
            windowThread.Start();

            // Gives the window thread a head start. Until it has assigned progressView, the
            // null-conditional calls skip their updates.
            await Task.Delay(100);

            // Updates are posted to the progress window's own dispatcher, because its view model
            // belongs to that thread.
            IProgress<(int, string)> progress = new Progress<(int, string)>(update =>
            {
                progressView?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    progressViewModel?.ReportProgress(update.Item1, update.Item2);
                }));
            });

            bool eventHandled = false;
            CalculationOpenedEventHandler calculationOpenedHandler = null;

            // Only the event for this OID counts. The handler registers the calculation as active,
            // closes the window, detaches itself and clears the opening marker.
            calculationOpenedHandler = (calc, calcFileFullPath) =>
            {
                if (calc.OID == calculation.OID)
                {
                    eventHandled = true;

                    calculation.IsActive = true;
                    if (!ObjectContainer.ActivatedCalculations.ContainsKey(calculation))
                    {
                        ObjectContainer.AddActivatedCalculation(calculation);
                    }

                    progressView?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressViewModel?.ReportProgress(100, "Calculation opened successfully.");
                        progressViewModel?.Complete();
                        progressView?.Close();
                    }));

                    OfficeManager.CalculationOpened -= calculationOpenedHandler;

                    lock (_openingLock)
                    {
                        _calculationsBeingOpened.Remove(calculation.OID);
                    }

                    CommandManager.InvalidateRequerySuggested();
                }
            };

            OfficeManager.CalculationOpened += calculationOpenedHandler;

            try
            {
                progress.Report((10, "Opening calculation..."));
                await Task.Delay(100);

                await Task.Run(() =>
                {
                    try
                    {
                        // The open is marshalled back to the application dispatcher and runs on
                        // the UI thread. Its exceptions are handled inside the task, so the outer
                        // await does not see them.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            OfficeManager.OpenCalculation(calculation);
                            calculation.ChangeCalculationActiviate();
                        });
                    }
                    catch (Exception taskEx)
                    {
                        new Logger().Error(GetType(), $"Failed to open calculation {calculation.CalculationName}", taskEx);

                        CleanupCalculationState(calculation);
                        CleanupTempFilesForCalculation(calculation);

                        OfficeManager.CalculationOpened -= calculationOpenedHandler;

                        progressView?.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            progressViewModel?.ReportDetail($"Failed to open calculation:\r\n{taskEx.Message}", isError: true);
                            progressViewModel?.Complete();
                        }));

                        lock (_openingLock)
                        {
                            _calculationsBeingOpened.Remove(calculation.OID);
                        }

                        CommandManager.InvalidateRequerySuggested();
                    }
                });

                progress.Report((50, "Calculation opening..."));

                // Polls once a second for up to 60 seconds. An event arriving 3.2 seconds in ends
                // the loop after the fourth delay. Without the event, the cleanup below undoes the
                // activation, deletes temp files and reports a timeout in the window.
                int waitAttempts = 0;
                const int maxWaitSeconds = 60;
                while (!eventHandled && waitAttempts < maxWaitSeconds)
                {
                    await Task.Delay(1000);
                    waitAttempts++;
                }

                if (!eventHandled)
                {
                    new Logger().Warn(GetType(), $"Calculation opening timed out for: {calculation.CalculationName}");

                    CleanupCalculationState(calculation);
                    CleanupTempFilesForCalculation(calculation);

                    OfficeManager.CalculationOpened -= calculationOpenedHandler;

                    progressView?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressViewModel?.ReportDetail($"Failed to open calculation:\r\nOperation timed out after {maxWaitSeconds} seconds.", isError: true);
                        progressViewModel?.Complete();
                    }));

                    lock (_openingLock)
                    {
                        _calculationsBeingOpened.Remove(calculation.OID);
                    }

                    CommandManager.InvalidateRequerySuggested();
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Failed to open calculation {calculation.CalculationName}", ex);

                CleanupCalculationState(calculation);
                CleanupTempFilesForCalculation(calculation);

                OfficeManager.CalculationOpened -= calculationOpenedHandler;

                progressView?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    progressViewModel?.ReportDetail($"Failed to open calculation:\r\n{ex.Message}", isError: true);
                    progressViewModel?.Complete();
                }));

                lock (_openingLock)
                {
                    _calculationsBeingOpened.Remove(calculation.OID);
                }

                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Marks the calculation active and registers it before launching. The progress window
        /// closes after about 1.1 seconds of fixed delays. The calculation stays active until
        /// ActivateAsync completes, when the finally block deactivates it, clears the marker and
        /// refreshes the bindings.
        /// </summary>
        private async void ShowActivationProgressAndOpenGenericCalculation(ICalculation calculation)
        {
            if (IsCalculationAlreadyOpened(calculation))
            {
                new Logger().Info(GetType(), $"Calculation '{calculation.CalculationName}' is already opened, skipping duplicate open.");
                RemoveFromCalculationsBeingOpened(calculation);
                return;
            }

            Window progressView = null;
            CalculationActivationProgressViewModel progressViewModel = null;

            var windowThread = new System.Threading.Thread(() =>
            {
                progressViewModel = new CalculationActivationProgressViewModel
                {
                    ProjectName = CurrentProject.ProjectName,
                    CalculationName = calculation.CalculationName,
                    ReleaseStatusMessage = "Opening calculation..."
                };

                progressView = new CalculationActivationProgressView()
                {
                    DataContext = progressViewModel
                };

                progressView.Closed += (s, e) =>
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.InvokeShutdown();
                };

                progressView.Show();

                System.Windows.Threading.Dispatcher.Run();
            });

            windowThread.SetApartmentState(System.Threading.ApartmentState.STA);
            windowThread.IsBackground = true;
            windowThread.Start();

            await Task.Delay(100);

            IProgress<(int, string)> progress = new Progress<(int, string)>(update =>
            { 
                progressView?.Dispatcher.BeginInvoke(new Action(() =>
                { 
                    progressViewModel?.ReportProgress(update.Item1, update.Item2);
                }));
            });

            try
            {
                progress.Report((30, "Launching external application..."));
                await Task.Delay(100);

                calculation.IsActive = true;
                // ContainsKey prevents a second container entry when this calculation instance is
                // already registered.
                if (!ObjectContainer.ActivatedCalculations.ContainsKey(calculation))
                {
                    ObjectContainer.AddActivatedCalculation(calculation);
                }

                progress.Report((50, "Activating external application..."));
                await Task.Delay(1000);

                progressView?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    progressViewModel?.ReportProgress(100, "Calculation activated successfully.");
                    progressViewModel?.Complete();
                    progressView?.Close();
                }));

                // ActivateAsync runs on the thread pool. Errors there are shown on the UI thread
                // and never reach the outer catch.
                var activationTask = Task.Run(async () =>
                {
                    try
                    {
                        new Logger().Info(GetType(), $"Launching generic calculation on background thread: {calculation.CalculationName}");

                        await new ActiveCalculation(calculation).ActivateAsync();

                        new Logger().Info(GetType(), $"ActiveCalculation completed for: {calculation.CalculationName}");
                    }
                    catch (Exception ex)
                    {
                        new Logger().Error(GetType(), $"ActiveCalculation failed: {calculation.CalculationName}", ex);

                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            MessageBox.Show(
                                $"Error during calculation processing:\r\n{ex.Message}",
                                "Calculation Error",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        });
                    }
                    finally
                    {
                        // Cleanup runs on the UI thread because it changes bound state and calls
                        // CommandManager.
                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            CleanupCalculationState(calculation);

                            lock (_openingLock)
                            {
                                if (_calculationsBeingOpened.Remove(calculation.OID))
                                {
                                    new Logger().Info(GetType(), $"Removed from opening tracking: {calculation.CalculationName}");
                                }
                            }

                            CommandManager.InvalidateRequerySuggested();

                            if (CurrentCalculation != null && CurrentCalculation.Calculation.OID == calculation.OID)
                            {
                                OnPropertyChanged(nameof(CurrentCalculation));
                            }

                            new Logger().Info(GetType(), $"Cleanup completed for: {calculation.CalculationName}");
                        });

                        ConcurrentSaveHelper.UnregisterGenericCalculationTask(calculation.OID);
                    }
                });

                // The task is recorded in ConcurrentSaveHelper by OID and removed in its own
                // finally block.
                ConcurrentSaveHelper.RegisterGenericCalculationTask(calculation.OID, activationTask);

                await activationTask;
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Failed to open generic calculation {calculation.CalculationName}", ex);

                CleanupCalculationState(calculation);
                CleanupTempFilesForCalculation(calculation);

                progressView?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    progressViewModel?.ReportDetail($"Failed to open calculation:\r\n{ex.Message}", isError: true);
                    progressViewModel?.Complete();
                }));

                lock (_openingLock)
                {
                    _calculationsBeingOpened.Remove(calculation.OID);
                }

                CommandManager.InvalidateRequerySuggested();
            }
        }

        /// <summary>
        /// Synchronously activate a Nauticus calculation with error handling.
        /// The Nauticus workflow must run on the main UI thread because it creates WPF controls.
        /// </summary>
        private void ActivateNauticusCalculationSync(string clrType, ICalculation calculation)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                // Check license
                if (!CheckLicense(calculation, out string licenseMessage))
                {
                    if (!string.IsNullOrEmpty(licenseMessage) && licenseMessage.Contains("Licences are not configured yet"))
                    {
                        if (MessageBox.Show(licenseMessage, "Nauticus Machinery Licence check", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            GALDALOR.NMCP.Common.Core.ExplorerService.SwitchToSettings_LicenseSetting();
                        }
                    }
                    else if (!string.IsNullOrEmpty(licenseMessage))
                    {
                        MessageBox.Show(licenseMessage, "Nauticus Machinery Licence check", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    return;
                }

                // A calculation is older when its main version is lower, or equal with a lower
                // minor version. If the application is at 15.3, a 15.1 calculation is prompted to
                // upgrade and a 16.0 one is not.
                if (calculation.MainVersion < VersionService.GetMainVersion()
                     || calculation.MainVersion == VersionService.GetMainVersion() && calculation.MinVersion < VersionService.GetMinorVersion())
                {
                    if (UpdateVersion(calculation))
                    {
                        Licence.ReleaseCalculationToolLicense(calculation);
                        RemoveFromCalculationsBeingOpened(calculation);
                        return;
                    }
                }

                calculation.IsActive = true;
                // No duplicate guard here. CalculationActivatedEvent below checks by OID before
                // adding again.
                ObjectContainer.AddActivatedCalculation(calculation);
                calculation.ChangeCalculationActiviate();

                CalculationActivatedEvent(calculation);
                Workflow.ActivateCalculationActivity(clrType, calculation);
                LoadComponentsCompletedEvent();
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Failed to activate Nauticus calculation {calculation?.CalculationName}", ex);
                MessageBox.Show($"Failed to activate calculation:\r\n{ex.Message}", "Activate calculation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                Mouse.OverrideCursor = null;
                lock (_openingLock)
                {
                    _calculationsBeingOpened.Remove(calculation.OID);
                }
                CommandManager.InvalidateRequerySuggested();
            }
        }
        #endregion


        #region Office.Calc Management 

        /// <summary>
        /// Set when a launch needs the old explorer. While set, another such launch is refused.
        /// </summary>
        private bool _oldBrixExplorerLaunched = false;
        private OfficeManager _officeManager;

        /// <summary>
        /// The handlers are attached to the shared singleton only on first access. Dispose detaches
        /// them only if this getter was used, so every live instance that used it receives save and
        /// close events.
        /// </summary>
        internal OfficeManager OfficeManager
        {
            get
            {
                if (_officeManager == null)
                {
                    _officeManager = OfficeManager.Singleton;
                    _officeManager.CalculationSaving += new CalculationSavingEventHandler(UpdateUIWhenCalculationIsSaving);
                    _officeManager.CalculationSaved += new CalculationSavedEventHandler(UpdateUIWhenCalculationIsSaved);
                    _officeManager.CalculationClosed += new CalculationClosedEventHandler(UpdateUIWhenCalculationIsClosed);
                }
                return _officeManager;
            }
        }

        /// <summary>
        /// false disables the toolbar, true re-enables it.
        /// </summary>
        public event UpdateUIFromBackgroundWorker UpdateUIWhenCalculationIsSavingWorker;
        private void UpdateUIWhenCalculationIsSaving(ICalculation calc, string calcFileFullPath)
        {
            // Only the save that takes the counter from 0 to 1 disables the toolbar and stamps the
            // timer. If saves of A and B overlap, A disables it and B only logs, so the timeout is
            // measured from A.
            if (Services.ConcurrentSaveHelper.IncrementActiveSaveCount())
            {
                // First save operation - disable toolbar
                new Logger().Info(GetType(), $"Disabling toolbar - save operation started for: {calc.CalculationName}");

                UpdateUIWhenCalculationIsSavingWorker?.Invoke(false);
                StartToolbarResetTimer(); // Reset the defensive timer on new save start
            }
            else
            {
                // Concurrent save - toolbar already disabled, just log
                new Logger().Info(GetType(), $"Save operation started (toolbar already disabled): {calc.CalculationName}");

                // Keep timer running - longest save operation determines timeout
            }
        }
        /// <summary>
        /// async void handler. It stamps LastModified and History, writes the saved file to the
        /// database, queues a metadata save and records completion. The finally block always
        /// decrements the counter, pairing with the increment in the saving event. With two saves
        /// in flight, the first finish takes the count from 2 to 1 and the toolbar stays disabled;
        /// the second takes it to 0 and, with no writes left, re-enables it.
        /// </summary>
        private async void UpdateUIWhenCalculationIsSaved(ICalculation calc, string calcFileFullPath)
        {
            new Logger().Info(GetType(),
                $"Save event triggered for: {calc.CalculationName}, file exists: {File.Exists(calcFileFullPath)}");

            // LightCalculations only holds the selected project's items. A save from another
            // project gets no UI update but is still written to the database.
            var lightCalc = LightCalculations?.FirstOrDefault(lc => lc.Calculation.OID == calc.OID);

            DateTime saveTime = DateTime.Now;
            calc.LastModified = saveTime;
            // Assigning History replaces the existing text with one timestamped line.
            calc.History = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - Changed by " + Environment.UserName?.ToUpper();

            // Only sync UI objects when the affected project is the currently active one.
            if (lightCalc != null)
            {
                lightCalc.LastModified = saveTime;
                var realCalc = lightCalc.Scope?.Calculations?.FirstOrDefault(c => c.OID == calc.OID);
                if (realCalc != null)
                    realCalc.LastModified = saveTime;
            }
            else
            {
                new Logger().Info(GetType(),
                    $"Save event: calculation '{calc.CalculationName}' belongs to a project that is not currently selected - saving to database without UI update");
            }

            try
            {
                new Logger().Info(GetType(), $"Starting database save for: {calc.CalculationName}");
                // SaveCalculationToDatabaseSync handles its own errors with a message box. The
                // catch here only sees what escapes it.
                await SaveCalculationToDatabaseSync(calc, calcFileFullPath);
                new Logger().Info(GetType(), $"Completed database save for: {calc.CalculationName}");

                try
                {
                    Utility.BackgroundSaving.Save("Update LastModified", calc, SavingType.Edit);
                    new Logger().Info(GetType(), $"Persisted LastModified to database for: {calc.CalculationName}");
                }
                catch (Exception ex)
                {
                    new Logger().Error(GetType(), $"Failed to persist LastModified to database: {calc.CalculationName}", ex);
                }

                // Recorded before the per-calculation semaphore is visible to the close handler,
                // which reads this flag after waiting on that semaphore.
                ConcurrentSaveHelper.RecordSaveCompleted(calc.OID);
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Error during database save in Save event: {calc.CalculationName}", ex);
            }
            finally
            {
                bool isLastSave = ConcurrentSaveHelper.DecrementActiveSaveCount();
                // Worked out before the dispatch, so the decision reflects the counters at the
                // moment this save finished.
                bool shouldEnableToolbar = ConcurrentSaveHelper.ShouldEnableToolbar();

                if (!shouldEnableToolbar && isLastSave)
                {
                    new Logger().Warn(GetType(), "Save counter reached 0 but database writes still in progress - keeping toolbar disabled for safety");
                }

                Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (shouldEnableToolbar)
                    {
                        new Logger().Info(GetType(), $"Re-enabling toolbar - all save operations and database writes completed");
                        UpdateUIWhenCalculationIsSavingWorker?.Invoke(true);
                        StopToolbarResetTimer();
                    }
                    else
                    {
                        int remainingSaves = ConcurrentSaveHelper.GetActiveSaveCount();
                        int remainingWrites = ConcurrentSaveHelper.GetActiveDatabaseWriteCount();
                        new Logger().Info(GetType(),
                            $"Toolbar remains disabled - SaveCount={remainingSaves}, DBWriteCount={remainingWrites}");
                    }

                    // Raising PropertyChanged for the current item refreshes its LastModified and
                    // the buttons bound to it.
                    if (CurrentCalculation != null && CurrentCalculation.Calculation.OID == calc.OID)
                    {
                        OnPropertyChanged(nameof(CurrentCalculation));
                    }
                }));
            }
        }
        /// <summary>
        /// Waits on the calculation's semaphore so that an in-flight database save finishes before
        /// cleanup. It then deletes temp data and clears state, save tracking and the opening
        /// marker. Every path, including errors, sends true to the toolbar without consulting the
        /// save counters.
        /// </summary>
        private async void UpdateUIWhenCalculationIsClosed(ICalculation calc, string calcFileFullPath)
        {
            var lightCalc = LightCalculations?.FirstOrDefault(lc => lc.Calculation.OID == calc.OID);
            bool shouldReEnableToolbar = false;

            try
            {
                new Logger().Info(GetType(), $"Close event triggered for: {calc.CalculationName}, temp file exists: {File.Exists(calcFileFullPath)}");

                // GetSaveSemaphore creates the semaphore when missing, so it is never null here.
                // Waiting and releasing at once only orders this close after a pending save.
                var semaphore = ConcurrentSaveHelper.GetSaveSemaphore(calc.OID);
                bool saveEventHandledIt = false;

                if (semaphore != null)
                {
                    new Logger().Info(GetType(), $"Waiting for pending save to complete: {calc.CalculationName}");
                    await semaphore.WaitAsync();
                    if (ConcurrentSaveHelper.WasSaveCompleted(calc.OID))
                    {
                        saveEventHandledIt = true;
                        new Logger().Info(GetType(), $"Save event already handled this file: {calc.CalculationName}");
                    }
                    semaphore.Release();
                }

                // Both branches delete the temp data the same way. The flag only changes the log
                // line.
                if (File.Exists(calcFileFullPath) && !saveEventHandledIt)
                {
                    // File exists and wasn't saved by UpdateUIWhenCalculationIsSaved
                    // This happens when user chooses "Don't Save" in Excel's save dialog
                    if (saveEventHandledIt)
                        new Logger().Info(GetType(), $"Save event already handled file, cleaning up temp file: {calc.CalculationName}");
                    else
                        new Logger().Info(GetType(),
                            $"User chose 'Don't Save' in Excel, deleting temp file without saving to database: {calc.CalculationName}");
                    await DeleteTempDataAsync(calc, calcFileFullPath);
                    shouldReEnableToolbar = true; // This is last save op; EndLoading would have already fired fat this point.
                }
                else
                {
                    await DeleteTempDataAsync(calc, calcFileFullPath);
                    shouldReEnableToolbar = true; // This is last save op; EndLoading would have already fired fat this point.
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Error during calculation close: {calc.CalculationName}", ex);
                await DeleteTempDataAsync(calc, calcFileFullPath);
                shouldReEnableToolbar = true; // This is last save op; EndLoading would have already fired fat this point.
            }
            finally
            {
                CleanupCalculationState(calc, lightCalc);
                // Dropping the semaphore and the completion flag means a reopened calculation
                // starts with fresh tracking instead of an old "completed" mark.
                ConcurrentSaveHelper.RemoveSaveTracking(calc.OID);
                lock (_openingLock)
                {
                    if (_calculationsBeingOpened.Remove(calc.OID))
                    {
                        new Logger().Info(GetType(), $"Removed calculation from opening tracking on close: {calc.CalculationName}");
                    }
                }

                if (shouldReEnableToolbar)
                {
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        UpdateUIWhenCalculationIsSavingWorker?.Invoke(true);
                    }));
                }

                if (CurrentCalculation != null && CurrentCalculation.Calculation.OID == calc.OID)
                {
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        OnPropertyChanged(nameof(CurrentCalculation));
                        CommandManager.InvalidateRequerySuggested();
                    }));
                }
            }
        }

        /// <summary>
        /// Centralized temp file cleanup for both system temp files and user-saved files.
        /// System temp files have pattern: {OID}_{CalculationName}.{extension}
        /// User-saved files (via Save As) have custom names without OID pattern.
        /// </summary>
        private async Task DeleteTempDataAsync(ICalculation calc, string calcFileFullPath)
        {
            try
            {
                if (Services.Util.IsExcel(calc))
                {
                    new Logger().Info(GetType(), $"Skipping DeleteTempDataAsync - Excel calculation managed by OfficeManager: {calc.CalculationName}");
                    return;
                }

                if (File.Exists(calcFileFullPath))
                {
                    string fileName = Path.GetFileName(calcFileFullPath);
                    if (!fileName.Contains(calc.OID.ToString()))
                    {
                        new Logger().Info(GetType(), $"Skipping deletion - file is user-saved (no OID pattern), not a system temp file: {calcFileFullPath}");
                        return;
                    }

                    try
                    {
                        await Task.Run(() => File.Delete(calcFileFullPath));
                        new Logger().Info(GetType(), $"Deleted system temp file on close: {calcFileFullPath}");
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        new Logger().Warn(GetType(), $"Temp file locked or access denied during cleanup, will be removed during shutdown: {calcFileFullPath}", ex);
                    }
                }

                if (calc.ToolType == ToolType.Attachment)
                {
                    // The folder is matched by a name ending in the OID after trimming slashes.
                    // Only the first match is deleted.
                    var fullDir = Directory.GetDirectories(PathUtility.GetDataPath())
                        .FirstOrDefault(d => d.Trim('/', '\\').EndsWith(calc.OID.ToString()));

                    if (!string.IsNullOrEmpty(fullDir))
                    {
                        try
                        {
                            await Task.Run(() => Directory.Delete(fullDir, true));
                        }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                        {
                            new Logger().Warn(GetType(), $"Failed to delete temp directory, will be removed during shutdown: {fullDir}", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Unexpected error during temp file cleanup: {calcFileFullPath}", ex);
            }
        }


        /// <summary>
        /// Undoes temp files after a failed or timed-out open. Library files are matched by the OID
        /// prefix. An Attachment's OID folder is deleted recursively and the method returns. Other
        /// tool types find nothing. Each failed deletion is logged on its own, so one locked file
        /// does not stop the rest.
        /// </summary>
        private void CleanupTempFilesForCalculation(ICalculation calculation)
        {
            if (calculation == null)
            {
                return;
            }

            try
            {
                string tempFolder = PathUtility.GetDataPath();
                string[] tempFiles = null;

                if (calculation.ToolType == ToolType.Library)
                {
                    tempFiles = Directory.GetFiles(tempFolder, $"{calculation.OID}_*.*");
                }
                else if (calculation.ToolType == ToolType.Attachment)
                {
                    string calcFolder = Path.Combine(tempFolder, calculation.OID.ToString());
                    if (Directory.Exists(calcFolder))
                    {
                        try
                        {
                            Directory.Delete(calcFolder, true);
                            new Logger().Info(GetType(), $"Cleaned up temp directory for failed open: {calcFolder}");
                        }
                        catch (Exception ex)
                        {
                            new Logger().Error(GetType(), $"Failed to delete temp directory: {calcFolder}", ex);
                        }
                    }
                    return;
                }

                if (tempFiles != null && tempFiles.Length > 0)
                {
                    foreach (string tempFile in tempFiles)
                    {
                        try
                        {
                            if (File.Exists(tempFile))
                            {
                                File.Delete(tempFile);
                                new Logger().Info(GetType(), $"Cleaned up temp file for failed open: {tempFile}");
                            }
                        }
                        catch (Exception ex)
                        {
                            new Logger().Error(GetType(), $"Failed to delete temp file: {tempFile}", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Error during temp file cleanup for calculation: {calculation.CalculationName}", ex);
            }
        }

        /// <summary>
        /// Only active Library and Attachment calculations are closed. Other tool types, and
        /// inactive ones, are left untouched.
        /// </summary>
        internal void ForceCloseCalculation(ILightCalculation lightCalc)
        {
            if (lightCalc == null || lightCalc.Calculation == null || !lightCalc.Calculation.IsActive)
            {
                return;
            }

            if (lightCalc.Calculation.ToolType == ToolType.Library ||
                lightCalc.Calculation.ToolType == ToolType.Attachment)
            {
                OfficeManager.CloseCalculation(lightCalc.Calculation, true);
                CleanupCalculationState(lightCalc.Calculation, lightCalc);
            }
        }

        /// <summary>
        /// Takes the per-calculation semaphore first, then the global one, always in that order. It
        /// copies the saved file to a unique sibling and uploads that copy, so the saved file
        /// itself is never read during the upload. Failures end here with a message box instead of
        /// propagating.
        /// </summary>
        private async Task SaveCalculationToDatabaseSync(ICalculation calc, string savedCalcFile)
        {
            if (calc == null || string.IsNullOrEmpty(savedCalcFile))
            {
                return;
            }

            // Acquire per-calculation lock FIRST to ensure ordering for this specific calculation
            var perCalculationSemaphore = ConcurrentSaveHelper.GetSaveSemaphore(calc.OID);
            await perCalculationSemaphore.WaitAsync();

            string newfile = null;
            try
            {
                if (!File.Exists(savedCalcFile))
                {
                    new Logger().Info(GetType(), "Calculation file not found: " + savedCalcFile);
                    return;
                }

                // Retry file copy if locked by another process (e.g., when reopening after save)
                bool fileCopied = false;
                Exception lastException = null;

                // With 10 attempts and 100 ms delays, at most nine waits are made, about 0.9
                // seconds in total. Only sharing and lock violations are retried; any other
                // IOException goes straight to the outer catch.
                for (int attempt = 1; attempt <= ConcurrentSaveHelper.MaxSaveRetries && !fileCopied; attempt++)
                {
                    try
                    {
                        // Use unique temp file to prevent collision between concurrent saves
                        newfile = savedCalcFile + ".copy_" + Guid.NewGuid().ToString("N").Substring(0, 8);
                        File.Copy(savedCalcFile, newfile, true);
                        fileCopied = true;
                        if (attempt > 1)
                        {
                            new Logger().Info(GetType(), $"Successfully copied file on attempt {attempt}: {savedCalcFile}");
                        }
                    }
                    catch (IOException ex) when (IsFileLocked(ex))
                    {
                        lastException = ex;
                        if (attempt < ConcurrentSaveHelper.MaxSaveRetries)
                        {
                            new Logger().Info(GetType(), $"File locked, retry {attempt}/{ConcurrentSaveHelper.MaxSaveRetries}: {savedCalcFile}");
                            await Task.Delay(ConcurrentSaveHelper.SaveRetryDelayMs);
                        }
                        else
                        {
                            new Logger().Error(GetType(), $"File still locked after {ConcurrentSaveHelper.MaxSaveRetries} attempts: {savedCalcFile}", ex);
                        }
                    }
                }

                if (!fileCopied)
                {
                    throw new IOException($"Unable to copy file after {ConcurrentSaveHelper.MaxSaveRetries} attempts - file is locked by another process", lastException);
                }

                // Counted before waiting for the global lock, so ShouldEnableToolbar keeps the
                // toolbar disabled while this write is queued.
                ConcurrentSaveHelper.IncrementDatabaseWriteCount();
                var globalDbSemaphore = ConcurrentSaveHelper.GetGlobalDatabaseSaveSemaphore();
                new Logger().Info(GetType(), "Waiting for global database lock: " + calc.CalculationName);
                await globalDbSemaphore.WaitAsync();

                try
                {
                    // CRITICAL SAFETY CHECK: Verify invariant that if we're writing to DB, save counter should be > 0
                    // If save counter is already 0 at this point, something went wrong (toolbar might be enabled)
                    int saveCount = ConcurrentSaveHelper.GetActiveSaveCount();
                    int dbWriteCount = ConcurrentSaveHelper.GetActiveDatabaseWriteCount();
                    // GetActiveSaveCount also includes database writes, and this write is already
                    // counted, so this only logs a diagnostic.
                    if (saveCount == 0 && dbWriteCount >= 1)
                    {
                        new Logger().Error(GetType(),
                            $"⚠️ CRITICAL: Database write starting but save counter is 0! This means toolbar might be enabled. " +
                            $"SaveCount={saveCount}, DBWriteCount={dbWriteCount}, Calc={calc.CalculationName}");
                    }

                    new Logger().Info(GetType(), "Acquired global database lock, saving to DB: " + calc.CalculationName + " " +
                                                $"(SaveCount={saveCount}, DBWriteCount={dbWriteCount})");
                    await calc.UpdateAttachmentAsync(newfile);
                    new Logger().Info(GetType(), "Successfully saved calculation '" + calc.CalculationName + "' to database");
                }
                finally
                {
                    // The lock is released before the count drops, so the count can never read
                    // zero while the lock is still held.
                    globalDbSemaphore.Release();
                    ConcurrentSaveHelper.DecrementDatabaseWriteCount();
                    new Logger().Info(GetType(), "Released global database lock: " + calc.CalculationName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to save calculation to database:\r\n" + ex.Message, "Save calculation", MessageBoxButton.OK, MessageBoxImage.Error);
                new Logger().Error(GetType(), $"Failed to save calculation '{calc.CalculationName}' to database", ex);
            }
            finally
            {
                // DO NOT decrement save counter here - it's decremented after database save completes in UpdateUIWhenCalculationIsSaved
                // Decrementing here would cause premature toolbar enabling before database save finishes!

                // Clean up temp file
                if (!string.IsNullOrEmpty(newfile) && File.Exists(newfile))
                {
                    try { File.Delete(newfile); }
                    catch (Exception ex)
                    {
                        new Logger().Info(GetType(), "Failed to delete temp file: " + newfile + ". Error: " + ex.Message);
                    }
                }

                // Release per-calculation lock AFTER file operations complete
                perCalculationSemaphore.Release();
            }
        }

        private bool IsFileLocked(IOException ex)
        {
            // The low 16 bits of the HRESULT give the Win32 error: 0x80070020 & 0xFFFF = 0x20 =
            // 32.
            int errorCode = System.Runtime.InteropServices.Marshal.GetHRForException(ex) & ((1 << 16) - 1);
            // 32 = ERROR_SHARING_VIOLATION, 33 = ERROR_LOCK_VIOLATION
            return errorCode == 32 || errorCode == 33;
        }

        /// <summary>
        /// Applies only to non-ToolType.Nauticus calculations. With no temp file, or with an active
        /// calculation that has one, the calculation is deactivated. An inactive calculation that
        /// still has a temp file has that file deleted.
        /// </summary>
        private void CheckIfCalculationStatusIncorrect()
        {
            if (CurrentCalculation == null || CurrentCalculation.Calculation == null || CurrentCalculation.ToolType == ToolType.Nauticus)
            {
                return;
            }

            string watchFile = GetWatchFilePath();

            if (string.IsNullOrEmpty(watchFile))
            {
                DeactivateCalculation();
                return;
            }

            if (CurrentCalculation.Calculation.IsActive)
            {
                HandleActiveCalculation(watchFile);
            }
            else
            {
                CleanupInactiveCalculation(watchFile);
            }
        }

        /// <summary>
        /// Library temp files are matched by the OID prefix. Attachment files are looked up as
        /// "&lt;calculation name&gt;.*" inside the OID folder. Any error is logged and returns
        /// null.
        /// </summary>
        private string GetWatchFilePath()
        {
            var dataPath = PathUtility.GetDataPath();

            try
            {
                if (CurrentCalculation.ToolType == ToolType.Library)
                {
                    return Directory.GetFiles(dataPath, $"{CurrentCalculation.Calculation.OID}_*.*").FirstOrDefault();
                }
                else if (CurrentCalculation.ToolType == ToolType.Attachment)
                {
                    var fullDir = Path.Combine(dataPath, CurrentCalculation.Calculation.OID.ToString());
                    if (Directory.Exists(fullDir))
                    {
                        return Directory.GetFiles(fullDir, $"{CurrentCalculation.Calculation.CalculationName}.*").FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Failed to get temp file for attachment calculation: {CurrentCalculation?.Calculation?.CalculationName}", ex);
            }

            return null;
        }

        private void DeactivateCalculation()
        {
            if (CurrentCalculation?.Calculation != null)
            {
                CleanupCalculationState(CurrentCalculation.Calculation, CurrentCalculation);
                // Posted to the dispatcher so the refresh runs on the UI thread even when this is
                // called from elsewhere.
                Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnPropertyChanged(nameof(CurrentCalculation));
                    CommandManager.InvalidateRequerySuggested();
                }));
            }
        }

        private void HandleActiveCalculation(string watchFile)
        {
            DeactivateCalculation();
        }

        private void CleanupInactiveCalculation(string watchFile)
        {
            try
            {
                File.Delete(watchFile);
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), $"Failed to delete temp file: {watchFile}", ex);
            }
        }

        /// <summary>
        /// Removes the container entry. The model's active flag and OpenedBy are reset only when no
        /// entry with the same OID remains. The optional light item is always marked inactive.
        /// </summary>
        private void CleanupCalculationState(ICalculation calculation, ILightCalculation lightCalculation = null)
        {
            if (calculation == null)
            {
                return;
            }

            ObjectContainer.RemoveActivatedCalculation(calculation);
            if (!ObjectContainer.ActivatedCalculations.Any(c => c.Key.OID == calculation.OID))
            {
                calculation.IsActive = false;
                calculation.OpenedBy = "";
                calculation.ChangeCalculationActiviate();
            }

            if (lightCalculation != null)
            {
                lightCalculation.IsActive = false;
            }
        }

        /// <summary>
        /// Start defensive timer that resets toolbar state if it stays disabled too long
        /// This is a safety mechanism in case Workflow.CalculationSaved event fails to fire
        /// </summary>
        private void StartToolbarResetTimer()
        {
            _toolbarDisabledTime = DateTime.Now;

            if (_toolbarResetTimer == null)
            {
                _toolbarResetTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(10) // Check every 10 seconds
                };
                _toolbarResetTimer.Tick += ToolbarResetTimer_Tick;
            }

            if (!_toolbarResetTimer.IsEnabled)
            {
                _toolbarResetTimer.Start();
                new Logger().Info(GetType(),
                    $"Started defensive toolbar reset timer");
            }
        }

        /// <summary>
        /// Stop defensive timer when toolbar is properly reset
        /// </summary>
        private void StopToolbarResetTimer()
        {
            if (_toolbarResetTimer != null && _toolbarResetTimer.IsEnabled)
            {
                _toolbarResetTimer.Stop();
                new Logger().Info(GetType(),
                    $"Stopped defensive toolbar reset timer - normal flow completed");
            }
        }

        /// <summary>
        /// Defensive timer tick handler - forces toolbar reset if disabled too long
        /// </summary>
        private void ToolbarResetTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Measured from the latest stamp, so a new first save postpones the forced reset.
                var timeSinceDisabled = (DateTime.Now - _toolbarDisabledTime).TotalSeconds;

                // If toolbar has been disabled longer than timeout, force reset
                if (timeSinceDisabled > ToolbarResetTimeoutSeconds)
                {
                    new Logger().Warn(GetType(),
                        $"Toolbar has been disabled for {timeSinceDisabled:F0} seconds - forcing defensive reset");
                    ForceResetToolbarState();
                    StopToolbarResetTimer();
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), "Error in defensive toolbar reset timer", ex);
            }
        }

        /// <summary>
        /// Force reset toolbar state when detecting stuck operations
        /// Resets toolbar to enabled state and clears save counter
        /// </summary>
        private void ForceResetToolbarState()
        {
            new Logger().Warn(GetType(), "Forcing toolbar state reset");
            Services.ConcurrentSaveHelper.ResetActiveSaveCount();
            UpdateUIWhenCalculationIsSavingWorker?.Invoke(true);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Reset toolbar state when switching projects to prevent stuck toolbar
        /// Handles the race condition where project switch happens while save/close is in progress
        /// </summary>
        private void ResetToolbarStateOnProjectSwitch()
        {
            try
            {
                // Check if there are any ongoing operations
                int activeSaves = Services.ConcurrentSaveHelper.GetActiveSaveCount();

                if (activeSaves > 0)
                {
                    new Logger().Warn(GetType(),
                        $"Project switch detected with {activeSaves} active save(s) - performing defensive reset");
                    ForceResetToolbarState();
                    StopToolbarResetTimer();
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), "Error during project switch toolbar reset", ex);
            }
        }

        /// <summary>
        /// Ensure toolbar state is correct when switching calculations
        /// CRITICAL: If any save is in progress (even on different calculation), keep toolbar disabled
        /// This prevents UI refresh from enabling toolbar while background operations are still running
        /// </summary>
        private void EnsureToolbarStateMatchesSaveStatus()
        {
            try
            {
                // Check if toolbar should be disabled due to ANY ongoing save operations
                if (!Services.ConcurrentSaveHelper.ShouldEnableToolbar())
                {
                    int activeSaves = Services.ConcurrentSaveHelper.GetActiveSaveCount();
                    int activeWrites = Services.ConcurrentSaveHelper.GetActiveDatabaseWriteCount();
                    new Logger().Info(GetType(),
                        $"Calculation changed but save operations in progress - keeping toolbar disabled " +
                        $"(SaveCount={activeSaves}, DBWriteCount={activeWrites})");

                    UpdateUIWhenCalculationIsSavingWorker?.Invoke(false);
                }
            }
            catch (Exception ex)
            {
                new Logger().Error(GetType(), "Error during calculation switch toolbar check", ex);
            }
        }

        #endregion

        #region Disposal Pattern

        /// <summary>
        /// Dispose managed and unmanaged resources.
        /// CRITICAL for preventing memory leaks - unsubscribes event handlers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs once. The managed cleanup runs only when disposing, and each step has its own try
        /// so a failure in one does not skip the rest. With nothing pending, the toolbar is forced
        /// back on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                try
                {
                    int activeSaves = Services.ConcurrentSaveHelper.GetActiveSaveCount();
                    int activeWrites = Services.ConcurrentSaveHelper.GetActiveDatabaseWriteCount();

                    if (activeSaves > 0 || activeWrites > 0)
                    {
                        new Logger().Warn(GetType(),
                            $"ViewModel disposing with pending operations - SaveCount={activeSaves}, DBWriteCount={activeWrites}. " +
                            "This may indicate MainWindow.WindowClosing() should wait for saves to complete.");
                    }
                    else
                    {
                        ForceResetToolbarState();
                    }

                    // Unsubscribe from OfficeManager events to prevent memory leaks
                    if (_officeManager != null)
                    {
                        try
                        {
                            // A new delegate with the same target and method is equal to the one
                            // added, so -= removes the original subscription.
                            _officeManager.CalculationSaving -= new CalculationSavingEventHandler(UpdateUIWhenCalculationIsSaving);
                            _officeManager.CalculationSaved -= new CalculationSavedEventHandler(UpdateUIWhenCalculationIsSaved);
                            _officeManager.CalculationClosed -= new CalculationClosedEventHandler(UpdateUIWhenCalculationIsClosed);

                            new Logger().Info(GetType(),
                                $"Unsubscribed from OfficeManager events");
                        }
                        catch (Exception ex)
                        {
                            // Non-critical error during cleanup
                            new Logger().Warn(GetType(),
                                $"Non-critical error unsubscribing from OfficeManager events", ex);
                        }
                    }

                    // Unsubscribe from TreeNode events to prevent memory leaks
                    if (_parentTreeNode != null)
                    {
                        try
                        {
                            _parentTreeNode.NodeChanged -= ParentTreeNode_NodeChanged;

                            new Logger().Info(GetType(),
                                $"Unsubscribed from TreeNode events");
                        }
                        catch (Exception ex)
                        {
                            // Non-critical error during cleanup
                            new Logger().Warn(GetType(),
                                $"Non-critical error unsubscribing from TreeNode events", ex);
                        }
                    }

                    // Dispose toolbar timer
                    if (_toolbarResetTimer != null)
                    {
                        try
                        {
                            _toolbarResetTimer.Stop();
                            _toolbarResetTimer.Tick -= ToolbarResetTimer_Tick;
                            // Clearing the field means a later StartToolbarResetTimer call would
                            // build a new timer.
                            _toolbarResetTimer = null;

                            new Logger().Info(GetType(),
                                $"Disposed toolbar reset timer");
                        }
                        catch (Exception ex)
                        {
                            // Non-critical error during cleanup
                            new Logger().Warn(GetType(),
                                $"Non-critical error disposing toolbar timer", ex);
                        }
                    }

                    new Logger().Info(GetType(),
                        $"CalculationsViewModel disposed successfully");
                }
                catch (Exception ex)
                {
                    // Log but don't throw from Dispose - disposal should never fail
                    new Logger().Error(GetType(),
                        $"Error during CalculationsViewModel disposal", ex);
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Finalizer to ensure resources are cleaned up if Dispose() is not called.
        /// Should rarely execute if callers properly dispose ViewModels.
        /// </summary>
        ~CalculationsViewModel()
        {
            // Only logs a warning. Dispose(false) skips the managed cleanup and only marks the
            // instance disposed.
            new Logger().Warn(GetType(),
                $"CalculationsViewModel finalizer called - Dispose() was not called explicitly. " +
                "This may indicate a memory leak.");
            Dispose(false);
        }

        #endregion
    }
}
