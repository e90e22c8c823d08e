/*
 * Provides the commands behind the cross-section toolbars and browser: the constructor pairs each
 * DelegateCommand with its execute and can-execute handlers, registers a window-wide routed
 * binding for creating a cross section, and subscribes to add-node-mode and analysis-completed
 * events. Creating a cross section runs a modal dialog, fills in default longitudinal extents,
 * builds the part, adjusts its CsOrigin, publishes a WorkspaceChanged event and clears undo
 * history. Reloading asks for confirmation, clears undo history, unloads the cached part, loads it
 * again synchronously and hands the result to the workspace through a callback. State shared
 * across calls includes the static add-node flag, the static Current instance and the calculation
 * view model that holds the Ship.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSection.Plugin
{
    /// <summary>
    /// Used to group CrossSection-functionality, or a quick map to commands found in the toolbars
    /// </summary>
    public partial class CrossSectionCommands : Observable
    {
        /// <summary>
        /// Resolved once in the constructor, then used both to subscribe to messages and to publish
        /// WorkspaceChanged after a cross section is created or reloaded.
        /// </summary>
        private readonly IEventAggregator eventAggregator;
        private readonly IDockDialogService _dockDialogService;

        /// <summary>
        /// Static, so one value is shared by every instance; only AddNodeModeChanged writes it.
        /// </summary>
        static bool _inAddNodeMode;

        const string _updateOsFromHullFormLogCategory = "Update outer shell";

        private bool _isCreateInnerBottomOpen;
        private const string DIALOG_TITLE_INNER_BOTTOM = "New panel - inner bottom";
        private bool _isCreateInnerBottomHopperOpen;
        private const string DIALOG_TITLE_INNER_BOTTOM_HOPPER = "New panel - inner bottom & hopper tank";
        private bool _isCreateInnerBottomSideOpen;
        private const string DIALOG_TITLE_INNER_BOTTOM_SIDE = "New panel - inner bottom and inner side";
        private bool _isCreateInnerSideOpen;
        private const string DIALOG_TITLE_INNER_SIDE = "New panel - inner side";
        private bool _isCreateDoubleBottomGirdersOpen;
        private const string DIALOG_TITLE_NEW_GIRDERS = "New girders";
        private CreateGirdersViewModel _girdersViewModel;
        private CreateGirderClickViewModel _girderClickViewModel;
        private bool _isCreateTopWingTankOpen;
        private const string DIALOG_TITLE_TOP_WING_TANK = "New panel - top wing tank";
        private bool _isCreateSideStringersOpen;
        private const string DIALOG_TITLE_NEW_STRINGERS = "New stringers";
        private CreateStringersViewModel _stringersViewModel;
        private bool _isCreateDecksOpen;
        private const string DIALOG_TITLE_NEW_DECKS = "New panel - decks";
        private CreateDecksViewModel _decksViewModel;
        private bool _isCreatePlaneLongitudinalBulkheads;
        private const string DIALOG_TITLE_NEW_LONG_BHD = "New panel - plane longitudinal bulkheads";
        private CreateLongitudinalPlaneBulkheadsViewModel _planeLongitudinalBulkheadsViewModel;

        /// <summary>
        /// Each instance creates these view models once, at construction, and the readonly fields
        /// are never reassigned.
        /// </summary>
        private readonly CreateOuterShellViewModel _createOuterShellVm = new CreateOuterShellViewModel();
        private readonly CreateInnerBottomViewModel _createInnerBottomVm = new CreateInnerBottomViewModel();
        private readonly CreateInnerSideViewModel _createInnerSideVm = new CreateInnerSideViewModel();
        private readonly CreateInnerBottomHopperViewModel _createInnerBottomHopperVm = new CreateInnerBottomHopperViewModel();
        private readonly CreateInnerBottomSideViewModel _createInnerBottomSideVm = new CreateInnerBottomSideViewModel();
        private readonly CreateTopDeckViewModel _createStrengthDeckVm = new CreateTopDeckViewModel();
        private readonly CreateTopWingTankViewModel _createTopWingTankVm = new CreateTopWingTankViewModel();
        private readonly CreateHorizontallyCorrugatedBulkheadViewModel _createHorizontallyCorrugatedBulkheadVm = new CreateHorizontallyCorrugatedBulkheadViewModel();
        private readonly CreateVerticallyCorrugatedBulkheadViewModel _createVerticallyCorrugatedBulkheadVm = new CreateVerticallyCorrugatedBulkheadViewModel();
        private readonly CreateVerticallyCorrugatedTransversalBulkheadViewModel _createVerticallyCorrugatedTransversalBulkheadVm = new CreateVerticallyCorrugatedTransversalBulkheadViewModel();

        public CrossSectionCommands()
        {
            // Taken from the shared CalculationRibbonViewModel.Current, so Ship and
            // ResultsAreUpToDate on this object read and write that shared instance rather than a
            // private copy.
            this.Calculations = CalculationRibbonViewModel.Current;
            this.Reports = new ReportFolderViewModel();
            // Service runs on UI thread (Dispatcher), no need for marshaling
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Several commands share one can-execute test: CanCreateOuterShell serves both
            // outer-shell commands, CanCreateLongitudinalBulkheads serves three bulkhead commands,
            // and CanCreateGeneralPanel serves both general-panel commands, so changing one test
            // changes all of its commands.
            this.NewCrossSectionCommand = new DelegateCommand(NewCrossSection, CanNewCrossSection);
            this.ReloadCrossSectionCommand = new DelegateCommand(ReloadCrossSection, CanReloadCrossSection);
            this.CreateOuterShellCommand = new DelegateCommand(CreateOuterShell, CanCreateOuterShell);
            this.CreateOuterShellDeckCommand =
                new DelegateCommand(this.CreateOuterShellDeck, this.CanCreateOuterShellDeck);
            this.CreateOuterShellGeneralCommand = new DelegateCommand(CreateOuterShellGeneral, CanCreateOuterShell);
            this.CreateInnerBottomCommand = new DelegateCommand(CreateInnerBottom, CanCreateInnerBottom);
            this.CreateInnerBottomHopperCommand = new DelegateCommand(CreateInnerBottomHopper, CanCreateInnerBottomHopper);
            this.CreateInnerBottomSideCommand = new DelegateCommand(CreateInnerBottomSide, CanCreateInnerBottomSide);
            this.CreateTopWingTankCommand = new DelegateCommand(CreateTopWingTank, CanCreateTopWingTank);
            this.CreateInnerSideCommand = new DelegateCommand(CreateInnerSide, CanCreateInnerSide);
            this.DoubleBottomGirdersCommand = new DelegateCommand(CreateDoubleBottomGirders, CanCreateDoubleBottomGirders);
            this.CreateSideStringersCommand = new DelegateCommand(CreateSideStringers, CanCreateSideStringers);
            this.CreateDecksCommand = new DelegateCommand(CreateDecks, CanCreateDecks);
            this.CreateVerticallyCorrugatedBulkheadCommand = new DelegateCommand(CreateVerticallyCorrugatedBulkheads, CanCreateLongitudinalBulkheads);
            this.CreateVerticallyCorrugatedTransversalBulkheadCommand = new DelegateCommand(CreateVerticallyCorrugatedTransverseBulkheads, CanCreateVerticallyCorrugatedTransverseBulkheads);
            this.CreatePlaneTransversalBulkheadCommand = new DelegateCommand(CreatePlaneTransverseBulkheads, CanCreatePlaneTransverseBulkheads);
            this.CreatePlaneLongitudinalBulkheadsCommand = new DelegateCommand(CreatePlaneLongitudinalBulkheads, CanCreateLongitudinalBulkheads);
            this.CreateHorizontallyCorrugatedLongitudinalBulkheadCommand = new DelegateCommand(CreateHorizontallyCorrugatedLongitudinalBulkhead, CanCreateLongitudinalBulkheads);
            this.CreateGeneralPanelCommand = new DelegateCommand(CreateGeneralPanel, CanCreateGeneralPanel);
            this.CreateGeneralPanelCurvedCommand = new DelegateCommand(CreateGeneralPanelCurved, CanCreateGeneralPanel);
            this.AddSegmentsCommand = new DelegateCommand(AddSegments, this.CanAddSegments);
            this.CreateDummyPanelCommand = new DelegateCommand(this.CreateDummyPanel, this.CanCreateDummyPanel);
            this.MirrorCommand = new DelegateCommand(this.Mirror, this.CanMirror);
            this.UnMirrorCommand = new DelegateCommand(this.UnMirror, this.CanUnMirror);
            this.DeleteStarboardCommand = new DelegateCommand(this.DeleteStarboard, this.CanDeleteStarboard);
            this.MirrorPanelCommand = new DelegateCommand(this.MirrorPanel, this.CanMirrorPanel);
            this.CreateGirderStringerCommand = new DelegateCommand(this.CreateGirderStringer, CanCreateGirderStringer);

            // A class binding on Window applies to every Window, so
            // GlobalCommands.CreateCrossSection raised in any window is routed to this instance's
            // handlers.
            CommandManager.RegisterClassCommandBinding(typeof(Window),
                new CommandBinding(GlobalCommands.CreateCrossSection, Command_CreateCrossSection, Command_CanNewCrossSection));

            _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
            // These subscriptions keep _inAddNodeMode in step with the editor and pass analysis
            // completion straight on to the calculation view model.
            eventAggregator.Subscribe<AddNodeModeChanged>(AddNodeModeChanged);
            eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(Calculations.CsCalcCompleted);
        }

        public CalculationRibbonViewModel Calculations { get; }
        public ReportFolderViewModel Reports { get; }

        // Possible values of Calculations.SelectedRuleset (stored in the model.cs file)
        public static string CSRH { get { return "IACS CSR BC&OT"; } }
        public static string OBBEBEX { get { return "MELVENIX rules"; } }
        public static string Offshore { get { return "MELVENIX offshore"; } }
        public static string HSLC { get { return "MELVENIX HSLC"; } }
        public static string RUNAV { get { return "MELVENIX RU-NAV"; } }

        /// <summary>
        /// Static pass-through, so callers can trigger the status check without holding an
        /// instance.
        /// </summary>
        public static void CheckResultStatus()
        {
            CalculationRibbonViewModel.CheckResultStatus();
        }

        public bool ResultsAreUpToDate
        {
            get { return Calculations.ResultsAreUpToDate; }
        }

        /// <summary>
        /// Private proxy: reading or assigning Ship here changes Calculations.Ship directly.
        /// </summary>
        CsisShip Ship
        {
            get { return Calculations.Ship; }
            set { Calculations.Ship = value; }
        }

        /// <summary>
        /// Only EditNode turns the flag on; Disabled and any other mode, including modes added to
        /// the enum later, turn it off.
        /// </summary>
        void AddNodeModeChanged(AddNodeModeChanged message)
        {
            switch (message.Mode)
            {
                case AddNodeMode.EditNode:
                    _inAddNodeMode = true;
                    break;
                case AddNodeMode.Disabled:
                    _inAddNodeMode = false;
                    break;
                default:
                    _inAddNodeMode = false;
                    break;
            }
        }

        /// <summary>
        /// Nothing in the constructor assigns this, so it stays null until some caller sets it.
        /// </summary>
        public static CrossSectionCommands Current { get; set; }

        /// <summary>
        /// CanExecute becomes true only if ship data, a frame table, and girders and bulkheads all
        /// exist and the command came from a TreeViewItem whose DataContext is a BrowserNode with
        /// HelpContext "4". If the source is not a TreeViewItem, CanExecute keeps its default of
        /// false. Handled is set in every case, so the query does not route further.
        /// </summary>
        void Command_CanNewCrossSection(object sender, CanExecuteRoutedEventArgs e)
        {
            if (HasShipData() && HasFrameTable() && HasGirdersAndBulkheads())
            {
                TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;

                if (treeViewItem != null)
                {
                    BrowserNode node = treeViewItem.DataContext as BrowserNode;
                    e.CanExecute = node?.HelpContext == "4";
                }
            }
            else
                e.CanExecute = false;

            e.Handled = true;
        }

        /// <summary>
        /// The routed event arguments are ignored, and this runs the same dialog-driven path as
        /// NewCrossSectionCommand.
        /// </summary>
        void Command_CreateCrossSection(object sender, ExecutedRoutedEventArgs e)
        {
            this.NewCrossSection();
        }

        public DelegateCommand NewCrossSectionCommand { get; private set; }

        public DelegateCommand ReloadCrossSectionCommand { get; private set; }

        public DelegateCommand CreateOuterShellCommand { get; private set; }

        public DelegateCommand CreateOuterShellDeckCommand { get; }

        public DelegateCommand CreateOuterShellGeneralCommand { get; }

        public DelegateCommand CreateInnerBottomCommand { get; private set; }

        public DelegateCommand CreateInnerBottomHopperCommand { get; private set; }

        public DelegateCommand CreateInnerBottomSideCommand { get; private set; }

        public DelegateCommand CreateInnerSideCommand { get; private set; }

        public DelegateCommand DoubleBottomGirdersCommand { get; private set; }

        public DelegateCommand CreateTopWingTankCommand { get; private set; }

        public DelegateCommand CreateSideStringersCommand { get; private set; }

        public DelegateCommand CreateDecksCommand { get; private set; }

        public DelegateCommand CreatePlaneLongitudinalBulkheadsCommand { get; private set; }

        public DelegateCommand CreateVerticallyCorrugatedBulkheadCommand { get; set; }

        public DelegateCommand CreateVerticallyCorrugatedTransversalBulkheadCommand { get; set; }

        public DelegateCommand CreateHorizontallyCorrugatedLongitudinalBulkheadCommand { get; set; }

        public DelegateCommand CreatePlaneTransversalBulkheadCommand { get; set; }

        public DelegateCommand CreateGeneralPanelCommand { get; set; }

        public DelegateCommand AddSegmentsCommand { get;  set;}

        public DelegateCommand CreateGeneralPanelCurvedCommand { get; set; }

        public DelegateCommand CreateDummyPanelCommand { get; set; }

        public DelegateCommand MirrorCommand { get; set; }

        public DelegateCommand UnMirrorCommand { get; set; }

        public DelegateCommand DeleteStarboardCommand { get; set; }

        public DelegateCommand MirrorPanelCommand { get; set; }

        public DelegateCommand ToggleScantlingsGeometryCommand { get; set; }

        public DelegateCommand CreateGirderStringerCommand { get; set; }

        public DelegateCommand SetSelectionFilterCommand { get; set; }

        /// <summary>
        /// Resolved on every access through CurrentInstance rather than cached, so it always
        /// reflects the workspace current at call time.
        /// </summary>
        private static PluginWorkspace Workspace => PluginWorkspace.CurrentInstance();

        ///<summary>
        /// Create new cross section
        ///</summary>
        public void NewCrossSection()
        {
            // Any exception thrown here is logged as a warning and swallowed. An exception raised
            // before the undo history is cleared means the clear does not happen.
            try
            {
                // The scope stays active while the dialog is shown, the part is built and the
                // change is published. It is disposed before the undo history is cleared.
                using (new SuspendDataFlowServiceScope(true, false))
                {
                    CreateCrossSectionPartViewModel createCrossSectionPartVm = new CreateCrossSectionPartViewModel();
                    var dialog = new NewCrossectionPartDialog(createCrossSectionPartVm, false) {Owner = Application.Current.MainWindow};
                    // ShowDialog returns a nullable bool, and GetValueOrDefault treats null the
                    // same as false, so closing or cancelling the dialog creates nothing.
                    var result = dialog.ShowDialog();

                    if (result.GetValueOrDefault())
                    {
                        string name = createCrossSectionPartVm.CrossSectionName;
                        // This must run before the four extents are read below, because it
                        // rewrites any extent still equal to "0 m".
                        SetCrossSectionExtentIfUndefined(createCrossSectionPartVm);
                        LengthParameter xStart = createCrossSectionPartVm.XStart;
                        LengthParameter xEnd = createCrossSectionPartVm.XEnd;
                        LengthParameter secondXStart = createCrossSectionPartVm.SecondXStart;
                        LengthParameter secondXEnd = createCrossSectionPartVm.SecondXEnd;
                        bool selectedIntersect3DApplied = createCrossSectionPartVm.Intersect3DApplied; 

                        // The dialog's length values are passed on as expression strings, not as
                        // converted numbers.
                        var part = NewCrossSection(name, createCrossSectionPartVm.Position.Expression, xStart.Expression, xEnd.Expression, secondXStart.Expression, secondXEnd.Expression, selectedIntersect3DApplied, true, createCrossSectionPartVm.StandardSpan.Expression, createCrossSectionPartVm.StandardSpacing.Expression, createCrossSectionPartVm.IsWithinCylindricalExtentOfShip, createCrossSectionPartVm.IcreasedPermHGStressOutsideMidshipRegion, createCrossSectionPartVm.SelectedBottomDecks, createCrossSectionPartVm.SelectedBottomSides);

                        part.SetObjectAsSelected(part);
                        // CsOrigin is reconciled only for parts intersected from 3D. It is toggled
                        // between GlobalModel and GlobalModelUseOldConnectionFormat only when its
                        // current value disagrees with UseNewConnectionFormat, and any other
                        // origin value is left as it is.
                        if (selectedIntersect3DApplied)
                        {
                            // use the correct csorigin defined by the wizard in "Continue from selected"-case when height is copied from 3D.
                            // use the opposite of new connection format in other cases (since the "Continue from selected"-option is unchecked)
                            if (createCrossSectionPartVm.UseNewConnectionFormat && part.CsOrigin == CSOrigin.GlobalModelUseOldConnectionFormat)
                            {
                                part.CsOrigin = CSOrigin.GlobalModel;
                            }
                            else if (!createCrossSectionPartVm.UseNewConnectionFormat && part.CsOrigin == CSOrigin.GlobalModel)
                            {
                                part.CsOrigin = CSOrigin.GlobalModelUseOldConnectionFormat;
                            }

                        }

                        // ChangeIncidents.ConceptTree marks this as a change to the concept tree.
                        // The event is published only when the dialog was confirmed.
                        eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, Workspace) { ChangeInfo = ChangeIncidents.ConceptTree });
                    }
                }


                
                // This sits outside the dialog-result check, so undo history is cleared after
                // every run, including a cancelled one. The null-conditional makes it do nothing
                // when no undo service is registered.
                NauticusHullUndoRedoService.Service?.Clear();
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        /// <summary>
        /// "Global model as cross section"
        /// </summary>
        /// <param name="part"></param>
        public static void CreateCrossSectionFromGlobalModel(CrossSectionPart part)
        {
            // The global geometry is looked up by the part's position in metres. A null result
            // means there is no global model, and only an error is logged.
            GeometryPartConceptModel globalPart = CrossSectionCommandBase.GetGlobalGeometry(Workspace, part.Position.ValueInMeter);
            if (globalPart != null)
            {
                MouseCursor.SetBusyState();
                Dictionary<string, List<GeneralPanel3DBase>> generalPanelsByGroup;
                ICopyMappings mappings;
                // take everything from 3d model -> nothing to inherit and no color schemes will exist
                CreateCrossSectionFrom3DModelCommand.CreateIntersectingPanels(part, globalPart, part.Position, out generalPanelsByGroup, out mappings, false, IntersectMode.FromPoint, null );
                CreatePanelsAsStiffenersFrom3DModelCommands.CopyPanelsToBeUsedAsStiffenersOnCS(part, globalPart, part.Position, generalPanelsByGroup);
            }
            else
            { 
                LogService.Error("New Cross section: No global model found, please import or continue modelling from scratch!", true, false);
            }
        }

        /// <summary>
        /// Returns without doing anything if there is no current part, if the user cancels, or if
        /// the reload fails. The browser is rebuilt only after a successful reload.
        /// </summary>
        void ReloadCrossSection()
        {
            var part = GetCrossSectionPart();

            if (part == null)
            {
                return;
            }

            // Only Cancel stops the reload; OK continues and throws away unsaved changes.
            if (MessageBox.Show("Any changes since last save will be lost. Continue?", "Reload model", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
            {
                return;
            }
            //  replace earlier version of the model on current cross section
            if(ReloadPartFromFile(part) == null)
            {
                return;
            }
            
            // rebuild CS browser
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, Workspace) { ChangeInfo = ChangeIncidents.ConceptTree });
        }

        /// <summary>
        /// Returns null when no file exists for the part or when loading throws, and logs each
        /// case. On success it returns the part that is current after loading, not the argument.
        /// That part is cast with "as T", so a current part of another type also gives null.
        /// </summary>
        public static T ReloadPartFromFile<T>(T part) where T : CrossSectionPart
        {
            // only replace earlier version of the model on current cross section
            if (!Workspace.FileExist(part))
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Cannot reload model. No file found.");
                return null;
            }

            try
            {
                MouseCursor.SetBusyState();
                // Undo history is cleared before the model is replaced, so no undo entries are
                // left that refer to the old part.
                NauticusHullUndoRedoService.Service.Clear();

                using (new InitializationScope(false, false))
                {
                    //force reload
                    Workspace.UnloadLocalCacheItem(part, false, false, true);
                    Workspace.LoadConceptSync(part, ModelLoadedAndDeserializedCallback);
                }

                // Loading creates a new part object, so it is fetched again here and the stale
                // argument is not reused.
                var cs = GetCrossSectionPart();

                cs.SetObjectAsSelected();
                return cs as T;
            }
            catch (Exception ex)
            {
                LogService.Error(Constants.LogServiceModellingCategory, "An unexpected error occured during model reload. Model might be corrupted.", ex);
                return null;
            }
        }

        /// <summary>
        /// Enabled only when CanCreate's checks pass for the current part and that part reports
        /// that it can be reloaded from its file.
        /// </summary>
        bool CanReloadCrossSection()
        {
            return CanCreate((part) => part != null && part.CanReloadFromFile());
        }

        /// <summary>
        /// Passes the newly loaded part, and the part it replaces, to the workspace. If no
        /// workspace is current it does nothing.
        /// </summary>
        private static void ModelLoadedAndDeserializedCallback(ICrossSectionPart part, ICrossSectionPart partToRemove)
        {
            var workspace = PluginWorkspace.CurrentInstance();
            if (workspace != null)
            {
                workspace.OnModelLoaded(part, partToRemove);
            }            
        }

        /// <summary>
        /// Only an extent whose expression is exactly the string "0 m" counts as undefined, so "0"
        /// or "0.0 m" are kept. Each undefined extent is replaced by an expression relative to
        /// Position, using half the standard span for XStart and XEnd and the whole span for the
        /// second pair. Example: Position "100 m" and span 3200 mm give XStart "100 m - 1600 mm",
        /// XEnd "100 m + 1600 mm", SecondXStart "100 m - 3200 mm" and SecondXEnd "100 m + 3200 mm".
        /// The invariant culture keeps a decimal point, as in 1600.5, whatever the user's locale.
        /// </summary>
        private static void SetCrossSectionExtentIfUndefined(CreateCrossSectionPartViewModel createCrossSectionPartVm)
        {
            var loc = createCrossSectionPartVm.Position;
            var span = createCrossSectionPartVm.StandardSpan;
            if (createCrossSectionPartVm.SecondXStart.Expression == "0 m")
            {
                createCrossSectionPartVm.SecondXStart.Expression = $"{loc.Expression} - {span.ValueInMillimeter.ToString(System.Globalization.CultureInfo.InvariantCulture)} mm";
            }

            if (createCrossSectionPartVm.XStart.Expression == "0 m")
            {
                createCrossSectionPartVm.XStart.Expression = $"{loc.Expression} - {(span.ValueInMillimeter / 2).ToString(System.Globalization.CultureInfo.InvariantCulture)} mm";
            }

            if (createCrossSectionPartVm.XEnd.Expression == "0 m")
            {
                createCrossSectionPartVm.XEnd.Expression = $"{loc.Expression} + {(span.ValueInMillimeter / 2).ToString(System.Globalization.CultureInfo.InvariantCulture)} mm";
            }

            if (createCrossSectionPartVm.SecondXEnd.Expression == "0 m")
            {
                createCrossSectionPartVm.SecondXEnd.Expression = $"{loc.Expression} + {span.ValueInMillimeter.ToString(System.Globalization.CultureInfo.InvariantCulture)} mm";
            }
        }
    }
}
