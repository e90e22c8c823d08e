/*
 * Connects the application's global scantlings commands to handlers, most of which forward to the
 * ribbon view model's command set. The main constructor binds routed commands at class level on
 * Window and assigns relay commands to GlobalCommands properties. Most CanExecute handlers ask the
 * matching ribbon command; most Executed handlers run it and write any exception message to the
 * console. Compartment commands are also gated by _isCompLoadEditable. The WorkspaceChanged and
 * MultiUserMessage subscribers keep that flag current from the check-out state of the workspace's
 * CompAndLoads item when ship data and libraries are shared. Stiffener connections, 2D panel
 * viewing and 3D copy-translate work on the workspace selection directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Sesam.Commons.ApplicationCore;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Holds no command state of its own apart from two flags. Any answer about whether a command
    /// is enabled comes from the ribbon commands, the current workspace selection, or those flags
    /// at the moment WPF asks.
    /// </summary>
    public class GlobalCommandsHandler
    {
        #region Members

        /// <summary>
        /// Source of the 2D editor's view model through its DataContext. It may be null, and then
        /// every 2D-related action quietly does nothing.
        /// </summary>
        readonly EditorView _editorView;
        /// <summary>
        /// Owner of the ScantlingsRibbonCommands instance that nearly all handlers delegate to. It
        /// is never null after the main constructor, which builds one from the editor view when
        /// none is passed.
        /// </summary>
        readonly ScantlingsRibbonViewModel _ribbonViewModel;
        readonly IEventAggregator _eventAggregator;
        readonly IWorkspaceService _workspaceService;
        
        /// <summary>
        /// Cached from the current workspace on the last qualifying WorkspaceChanged message.
        /// MultiUserMessage reads it to decide whether check-out messages matter at all.
        /// </summary>
        bool _useSharedShipDataAndLibraries;
        /// <summary>
        /// Gate for all compartment commands. It starts false, so compartment commands stay
        /// disabled until the first Opened, Closed or SelectionChanged workspace message sets it.
        /// </summary>
        bool _isCompLoadEditable;

        #endregion

        #region Properties

        /// <summary>
        /// Null both when no workspace is open and when the current workspace is not a
        /// PluginWorkspace. Handlers treat either case as "nothing selected".
        /// </summary>
        PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;
        #endregion
        public GlobalCommandsHandler(ScantlingsRibbonViewModel ribbonViewModel, EditorView editorView)
        {
            _editorView = editorView;
            // A null ribbon view model is replaced by a fresh one built from the editor view. This
            // lets later handlers call into ScantlingsRibbonCommands without null checks.
            _ribbonViewModel = ribbonViewModel ?? new ScantlingsRibbonViewModel(editorView);
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Subscriptions are made only when the container supplies an event aggregator. Without
            // them, _isCompLoadEditable never leaves its initial false.
            if (_eventAggregator != null)
            {
                _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                _eventAggregator.Subscribe<MultiUserMessage>(MultiUserMessage);
            }

            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            //GlobalCommands
            GlobalCommands.IsNewPlateDialogOpen = _ribbonViewModel.ScantlingsRibbonCommands.IsNewPlateDialogOpen;
            GlobalCommands.IsNewTrvPlateDialogOpen = _ribbonViewModel.ScantlingsRibbonCommands.IsNewTrvPlateDialogOpen;
            GlobalCommands.IsNewPlateSeamDialogOpen = _ribbonViewModel.ScantlingsRibbonCommands.IsNewPlateSeamDialogOpen;

            // Class command bindings on Window apply to every Window instance. So a
            // CreateStiffenerConnections command raised in any window routes to these two
            // handlers.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.CreateStiffenerConnections, CreateStiffenerConnections_OnExecuted,
               CreateStiffenerConnections_OnCanExecute));

            // Relay commands are assigned as GlobalCommands properties rather than bound as routed
            // commands. Their enabled state comes straight from the delegates given here, with no
            // routing through the visual tree.
            GlobalCommands.AddPlateSeam = new RelayCommand(_ => AddPlateSeam_Executed(), _ => AddPlateSeam_CanExecute());
            GlobalCommands.AddPlateSeam3D = new RelayCommand(_ => AddPlateSeam3D_Executed(), _ => AddPlateSeam3D_CanExecute());
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.SplitScantlings, SplitScantlings_OnExecuted,
               SplitScantlings_OnCanExecute));
            
          

            GlobalCommands.CopyStiffener = new RelayCommand(_ => CopyStiffener_Execute(), _ => CopyStiffener_CanExecute());




            GlobalCommands.EditNodeCoordinates = new RelayCommand(_ => EditNodeCoordinates_Execute(), _ => EditNodeCoordinates_CanExecute());

            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.SplitAtY, SplitAtY_OnExecuted,
             SplitAtY_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.SplitAtZ, SplitAtZ_OnExecuted,
              SplitAtZ_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.AlignNodes, AlignNodes_OnExecuted,
             AlignNodes_OnCanExecute));
            GlobalCommands.MoveEndNodes = new RelayCommand(_ => MoveEndNodes_Execute(), _ => MoveEndNodes_CanExecute());

            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.SplitAtCurveDistance, SplitAtCurveDistance_OnExecuted,
              SplitAtCurveDistance_OnCanExecute));


            // The parameter passed to these relay commands is ignored. Each one always acts on the
            // ribbon's own command and its current state.
            GlobalCommands.AddPlate = new RelayCommand(p => AddPlate_Executed(), p => AddPlate_CanExecute());
            GlobalCommands.AddTrvPlate = new RelayCommand(_ => AddTrvPlate_Executed(), _ => AddTrvPlate_CanExecute());
            GlobalCommands.AddLongStiffener = new RelayCommand(p => AddLongStiffener_Execute(), p => AddLongStiffener_CanExecute());
            GlobalCommands.AddTrvStiffener = new RelayCommand(p => AddTrvStiffener_Executed(), p => AddTrvStiffener_CanExecute());
            GlobalCommands.AddGeneralPathStiffener = new RelayCommand(p => AddGeneralPathStiffener_Executed(), p => AddGeneralPathStiffener_CanExecute());
            GlobalCommands.AddCutout = new RelayCommand(p => AddCutout_Executed(), p => AddCutout_CanExecute());
            GlobalCommands.AddDetailedCutout = new RelayCommand(p => AddDetailedCutout_Execute(), p => AddDeatiledCutout_CanExecute());
            GlobalCommands.AddMainFrame = new RelayCommand(p => AddMainFrame_Executed(), p => AddMainFrame_CanExecute());

            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.CreateCompartments, CreateCompartments_OnExecuted,
                CreateCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.Update3DCompartmentsToCsis, Update3DCompartmentsToCsis_OnExecuted,
                Update3DCompartmentsToCsis_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.MapCompartments, MapCompartments_OnExecuted,
               MapCompartments_OnCanExecute));
            // AutoMapCompartments has no CanExecute handler of its own. It shares
            // EditCompartments_OnCanExecute, so it is enabled exactly when Edit Compartments is.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.AutoMapCompartments, AutoMapCompartments_OnExecuted,
              EditCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.UndoMapCompartments, UndoMapCompartments_OnExecuted,
               UndoMapCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.JoinCompartments, JoinCompartments_OnExecuted,
             JoinCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.UndoJoinCompartments, UndoJoinCompartments_OnExecuted,
              UndoJoinCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.EditCompartments, EditCompartments_OnExecuted,
              EditCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.DeleteCompartments, DeleteCompartments_OnExecuted,
                DeleteCompartments_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ChangeBackgroundColor, ChangeBackgroundColor_OnExecuted,
                ChangeBackgroundColor_OnCanExecute));

            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.OpenPanelIn2D, OpenPanelIn2D_OnExecuted,
                OpenPanelIn2D_OnCanExecute));
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.CopyTranslate3D, CopyTranslate3D_OnExecuted,
                CopyTranslate3D_OnCanExecute));

            // Registers the 2D view-case callback. A view-case change raised through
            // GlobalCommands reaches the editor's 2D view model, or is dropped when there is none.
            GlobalCommands.SetViewCaseEvent(SetScantlingsViewCase2D_Execute);
        }


        /// <summary>
        /// Sets only the workspace service. No commands are registered, no messages are subscribed,
        /// and the ribbon view model, editor view and event aggregator stay null, so
        /// _isCompLoadEditable stays false.
        /// </summary>
        public GlobalCommandsHandler(IWorkspaceService workspaceService)
        {
            _workspaceService = workspaceService;
        }

        void CopyTranslate3D_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Workspace == null) { e.CanExecute = false; return; }
            var vm = e.Parameter as CopyTranslate3DViewModel;
            // With a null or non-matching parameter, vm?.SelectedList.Count is null, and null > 0
            // evaluates to false. So the command is disabled rather than throwing. An empty
            // SelectedList also gives false.
            e.CanExecute = vm?.SelectedList.Count > 0;
        }

        static void CopyTranslate3D_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = e.Parameter as CopyTranslate3DViewModel;
            if (vm == null) { return; }
            // Handled is set only when CopyTranslate reports success. On failure the routed event
            // stays unhandled and may continue routing to other bindings.
            if (CopyTranslateCommands.CopyTranslate(vm)) e.Handled = true;
        }

        void OpenPanelIn2D_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var ws = Workspace;
            if (ws == null) { e.CanExecute = false; return; }
            var selected = SelectionHelper.GetObjectsOfTypeInSelection<Concept>(ws.SelectionContext.SelectedObjects);
            // Both conditions must hold. At least one selected Concept must sit under the current
            // 3D model, and the current item must itself be that 3D model. A selection from
            // another part, or any other current item, disables it.
            e.CanExecute = selected.Any(o => o.GetAncestor<StructuralPart>() == ws.Current3DModel) && ws.CurrentItem == ws.Current3DModel;
        }
        void OpenPanelIn2D_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var ws = Workspace;
            // Nothing happens without both a PluginWorkspace and an EditorViewViewModel. The
            // calculation part is deactivated only when the 3D model implements
            // ICrossSectionCalculationPartContainer.
            if (ws != null && TryGet2DViewModel(out var viewModel))
            {
                (ws.Current3DModel as ICrossSectionCalculationPartContainer)?.DeactivateCurrentCalculationPart();
                // A SelectionChanged message built from the live selection and current item is
                // handed to the 2D view model directly rather than published. Only the 2D view
                // reacts to it.
                viewModel.ShowSelectedModelsIn2DView(new SelectionChanged
                {
                    Sender = sender,
                    Selected = ws.SelectionContext.SelectedObjects,
                    Item = ws.CurrentItem
                });

                // Brings the document window titled "2D view" to the front once the selection has
                // been pushed to it. A missing dock dialog service skips this step.
                ServiceContainer.Current.Resolve<IDockDialogService>()?.ActivateDocumentWindowByName("2D view", true);
            }
        }

        void SetScantlingsViewCase2D_Execute(PanelViewModeEnum viewCase)
        {
            if (TryGet2DViewModel(out var viewModel))
            {
                viewModel.SetNewViewCase(viewCase);
            }
        }

        bool TryGet2DViewModel(out EditorViewViewModel viewModel)
        {
            // Returns false when there is no editor view or its DataContext is not an
            // EditorViewViewModel. The out value is then null.
            var vm = _editorView?.DataContext as EditorViewViewModel;
            if (vm != null)
            {
                viewModel = vm;
                return true;
            }

            viewModel = null;
            return false;
        }

        /// <summary>
        /// Empty when there is no PluginWorkspace. The compartment CanExecute handlers call it
        /// only after checking _isCompLoadEditable.
        /// </summary>
        IEnumerable<Compartment> SelectedCompartments => Workspace?.SelectionContext.SelectedObjects.OfType<Compartment>() ?? Enumerable.Empty<Compartment>();

        void CreateCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Three checks must all pass: the comp-and-loads item is editable, the ribbon has new
            // compartments enabled, and the ribbon is not in add-node mode.
            e.CanExecute = _isCompLoadEditable && _ribbonViewModel.IsNewCompartmentEnabled && !_ribbonViewModel.ScantlingsRibbonCommands.InAddNodeMode;
        }

        void CreateCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The try/catch here, and in the other forwarding handlers, keeps exceptions from
                // the ribbon command out of WPF command routing. Only the message is written to
                // the console; the stack trace is not kept.
                _ribbonViewModel.ScantlingsRibbonCommands.CreateCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void Update3DCompartmentsToCsis_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The null-conditional call with "== true" turns a missing ribbon view model into
            // false instead of an exception.
            e.CanExecute = _isCompLoadEditable && _ribbonViewModel?.CanUpdateCsisCompartments() == true;
        }

        void Update3DCompartmentsToCsis_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {


            try
            {
                _ribbonViewModel?.UpdateCsisCompartments();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void MapCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starboard twins are skipped. For example, a selection holding only starboard twins
            // disables mapping, while one ordinary compartment enables it.
            e.CanExecute = _isCompLoadEditable && SelectedCompartments.Any(c => !c.IsStarboardTwin);
        }

        void MapCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.MapCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void AutoMapCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.AutoMapCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void UndoMapCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            if (_isCompLoadEditable)
            {
                foreach (var c in SelectedCompartments)
                {
                    // Enabled if any selected compartment has a CsisMapping of 0 or more. For
                    // example, mappings of -1 and 3 enable it, while all -1 leaves it false. The
                    // loop keeps going after a match, but the result is unchanged.
                    if (c.CsisMapping >= 0)
                        e.CanExecute = true;
                }
            }
        }

        void UndoMapCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.UndoMapCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void JoinCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_isCompLoadEditable)
            {
                // Fewer than two selected compartments makes this false up front. The ship is
                // still built and the loop still runs, but it can only keep the value false.
                e.CanExecute = SelectedCompartments.Count() > 1;
                // GetCsisShip throws if the workspace lacks ship data, a frame table or
                // comp-and-loads, and the command is then disabled. It is called only when
                // the item is editable.
                CsisShip csisShip;
                try
                {
                    csisShip = GetCsisShip();
                }
                catch (NullReferenceException)
                {
                    e.CanExecute = false;
                    return;
                }
                // Every selected compartment must pass CanJoin against the same freshly built
                // ship. For example, three compartments with one failing disables the command.
                foreach (var c in SelectedCompartments)
                {
                    if (!c.CanJoin(csisShip))
                    {
                        e.CanExecute = false;
                    }
                }
            }
            else
                e.CanExecute = false;
        }

        void JoinCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.JoinCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void UndoJoinCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_isCompLoadEditable)
            {
                // An empty selection gives false, and the loop below does not run. So GetCsisShip
                // is never called in that case.
                e.CanExecute = SelectedCompartments.Any();
                foreach (var c in SelectedCompartments)
                {
                    // A new CsisShip is built for each selected compartment, so the cost grows
                    // with the size of the selection. A missing ship data, frame table or
                    // comp-and-loads disables the command.
                    CsisShip csisShip;
                    try
                    {
                        csisShip = GetCsisShip();
                    }
                    catch (NullReferenceException)
                    {
                        e.CanExecute = false;
                        return;
                    }
                    // Any one compartment that cannot be un-joined disables the command for the
                    // whole selection.
                    if (!c.CanUndoJoin(csisShip))
                    {
                        e.CanExecute = false;
                    }
                }
            }
            else { e.CanExecute = false; }
        }

        void UndoJoinCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.UndoJoinCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void EditCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same three-part gate as CreateCompartments_OnCanExecute, but with the
            // ribbon's edit-compartment flag.
            e.CanExecute = _isCompLoadEditable && _ribbonViewModel.IsEditCompartmentEnabled && !_ribbonViewModel.ScantlingsRibbonCommands.InAddNodeMode;
        }

        void EditCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.EditCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void DeleteCompartments_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same condition as UndoMapCompartments: at least one selected compartment
            // with a CsisMapping of 0 or more.
            e.CanExecute = _isCompLoadEditable && SelectedCompartments.Any(p => p.CsisMapping >= 0);
        }

        void DeleteCompartments_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.DeleteCompartmentsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void ChangeBackgroundColor_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                (_editorView?.DataContext as EditorViewViewModel)?.GetUserColor();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddMainFrame_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewMainFramePartCommand.CanExecute();
        }

        void AddMainFrame_Executed()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewMainFramePartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddCutout_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewCutOutPartCommand.CanExecute();
        }

        void AddCutout_Executed()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewCutOutPartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Forwards to the ribbon's detailed cutout command; the name is used as it stands in the
        /// registration.
        /// </summary>
        bool AddDeatiledCutout_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewDetailedCutOutPartCommand.CanExecute();
        }

        void AddDetailedCutout_Execute()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewDetailedCutOutPartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddLongStiffener_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewLongStiffenerPartCommand.CanExecute();
        }

        void AddLongStiffener_Execute()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewLongStiffenerPartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddTrvStiffener_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewTrvStiffenerPartCommand.CanExecute();
        }

        void AddTrvStiffener_Executed()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewTrvStiffenerPartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddGeneralPathStiffener_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewGeneralPathStiffenerCommand.CanExecute();
        }

        void AddGeneralPathStiffener_Executed()
        {
            // Span display is switched off on both static intersect classes before the ribbon
            // command runs. It stays off even if the command then throws, because these lines are
            // outside the try.
            TrvPlateStiffener2DIntersect.ShowSpans = false;
            TrvStiffener2DIntersect.ShowSpans = false;

            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewGeneralPathStiffenerCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool CopyStiffener_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.CopyStiffenerCommand.CanExecute();
        }

        void CopyStiffener_Execute()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.CopyStiffenerCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool EditNodeCoordinates_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.EditNodeCoordinatesCommand.CanExecute();
        }

        void EditNodeCoordinates_Execute()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.EditNodeCoordinatesCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void SplitScantlings_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This and the other ribbon-backed routed CanExecute handlers leave the decision
            // entirely to the ribbon command, which sees its own state rather than the routed
            // parameter.
            e.CanExecute = _ribbonViewModel.ScantlingsRibbonCommands.SplitScantlingsCommand.CanExecute();
        }

        void SplitScantlings_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.SplitScantlingsCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddPlateSeam_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewPlateSeamCommand.CanExecute();
        }

        void AddPlateSeam_Executed()
        {
            // Same span reset as for general-path stiffeners. It is done before the plate seam
            // command starts, and is not undone afterwards.
            TrvPlateStiffener2DIntersect.ShowSpans = false;
            TrvStiffener2DIntersect.ShowSpans = false;

            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewPlateSeamCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void CreateStiffenerConnections_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Starts disabled, then any of three independent checks can enable it: a selected
            // Stiffener, a selected Plate that has a Panel, or a selected Panel. With no
            // PluginWorkspace all three lists are null, so it stays false.
            e.CanExecute = false;
           var stiffeners = Workspace?.SelectionContext?.SelectedObjects
               ?.Where(obj => obj is Stiffener)
               .Cast<Stiffener>()
               .ToList();

            if (stiffeners != null && stiffeners.Count > 0)
            {
                e.CanExecute = true;
            }

            var plates = Workspace?.SelectionContext?.SelectedObjects
                ?.Where(o => o is Plate)
                .Cast<Plate>()
                .ToList();
            if (plates != null && plates.Count > 0)
            {
                // A plate without a Panel does not count. For example, selecting only two
                // panel-less plates leaves the command disabled.
                var panels = plates.Where(o => o.Panel != null).Select(o => o.Panel).ToList();
                if (panels.Count > 0)
                {
                    e.CanExecute = true;
                }
            }

            var panels2 = Workspace?.SelectionContext?.SelectedObjects?.Where(o => o is Panel).Select(o => o).Cast<Panel>().ToList();

            if (panels2 != null && panels2.Count > 0)
            {
                e.CanExecute = true;
            }

        }

        private void CreateStiffenerConnections_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // A HashSet is used so a stiffener selected directly and also reached through its
            // panel is processed once.
            var selectedStiffeners = new HashSet<Stiffener>();
            var stiffeners = Workspace?.SelectionContext?.SelectedObjects?.OfType<Stiffener>();
            if (stiffeners != null)
            {
                foreach (var stiffener in stiffeners)
                    selectedStiffeners.Add(stiffener);
            }


            // Panels from selected plates and directly selected panels are merged here. A panel
            // reached through two plates, or selected as well, is walked only once.
            var panels = new HashSet<Panel>();

            var plates = Workspace?.SelectionContext?.SelectedObjects?.OfType<Plate>();

            if (plates != null)
            {
                foreach (var plate in plates)
                {
                    var panel = plate.Panel;

                    if (panel != null)
                    {
                        panels.Add(panel);
                    }
                }
            }

            var panels2 = Workspace?.SelectionContext?.SelectedObjects?.OfType<Panel>();

            if (panels2 != null)
            {
                foreach (var panel in panels2)
                {
                    panels.Add(panel);
                }
            }

            // Every stiffener in every stiffener group of each collected panel is added. Selecting
            // one plate therefore brings in all stiffeners of its panel.
            foreach (var panel in panels)
            {
                foreach (var sg in panel.StiffenerGroups)
                {
                    foreach (var stiffener1 in sg.Stiffeners)
                    {
                        selectedStiffeners.Add(stiffener1);
                    }
                }
            }

            // With nothing collected, no flags change, no spans are built, the selection is kept
            // and no message is published.
            if (selectedStiffeners.Count > 0)
            {
                foreach (var stiffener in selectedStiffeners)
                {
                    // The 3D connection-display flag is set on each collected stiffener before the
                    // spans are created for the same set.
                    stiffener.CanShowConnectionsIn3DGraphics = true;
                }

                var csStiffenedPanel = Workspace?.Current3DModel as StructuralPart;
                // The 3D-graphics connection flag is set only when the current 3D model is a
                // StructuralPart; otherwise only the stiffener flags change.
                if (csStiffenedPanel != null)
                    csStiffenedPanel.ShouldCreateConnections3DGraphics = true;

                // Creates spans for the whole collected set in one initialization scope, passing
                // true and false as the two flags.
                StiffenerSpansCreator.CreateSpansWithInitializationScope(selectedStiffeners, true,
                   false);

                // The selection is cleared first. The SelectionChanged message published next then
                // carries the emptied selection, which also makes this class's own
                // WorkspaceChanged subscriber recompute the edit flags.
                Workspace?.SelectionContext?.Reset();

                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SelectionChanged,
                       Workspace));
                var view3D = e.Parameter as View3D;
                // The 3D view is refreshed only when the command parameter is a View3D; any other
                // parameter skips the refresh.
                view3D?.ForceUpdateVisibilityAndReApplyColorCoding(view3D.Root);
            }
        }

        /// <summary>
        /// Collects the same stiffener set as CreateStiffenerConnections_OnExecuted: direct
        /// selections plus every stiffener of selected panels and of panels of selected plates,
        /// without duplicates. It has no side effects.
        /// </summary>
        IEnumerable<Stiffener> GetSelectedStiffener()
        {
            var selectedStiffeners = new HashSet<Stiffener>();
            var stiffeners = Workspace?.SelectionContext?.SelectedObjects?.OfType<Stiffener>();
            if (stiffeners != null)
            {
                foreach (var stiffener in stiffeners)
                    selectedStiffeners.Add(stiffener);
            }


            var panels = new HashSet<Panel>();

            var plates = Workspace?.SelectionContext?.SelectedObjects?.OfType<Plate>();

            if (plates != null)
            {
                foreach (var plate in plates)
                {
                    var panel = plate.Panel;

                    if (panel != null)
                    {
                        panels.Add(panel);
                    }
                }
            }

            var panels2 = Workspace?.SelectionContext?.SelectedObjects?.OfType<Panel>();

            if (panels2 != null)
            {
                foreach (var panel in panels2)
                {
                    panels.Add(panel);
                }
            }

            foreach (var panel in panels)
            {
                foreach (var sg in panel.StiffenerGroups)
                {
                    foreach (var stiffener1 in sg.Stiffeners)
                    {
                        selectedStiffeners.Add(stiffener1);
                    }
                }
            }

            return selectedStiffeners;
        }

        bool AddPlateSeam3D_CanExecute()
        {
            // Unlike the 2D plate seam command, the 3D variant does not reset span display before
            // running.
            return _ribbonViewModel.ScantlingsRibbonCommands.NewPlateSeamPartCommand.CanExecute();
        }

        void AddPlateSeam3D_Executed()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewPlateSeamPartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddPlate_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewPlatePartCommand.CanExecute();
        }

        void AddPlate_Executed()
        {
            // Span display is turned off on both intersect classes before a new plate is started,
            // matching the plate seam and general-path stiffener commands.
            TrvPlateStiffener2DIntersect.ShowSpans = false;
            TrvStiffener2DIntersect.ShowSpans = false;
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewPlatePartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool AddTrvPlate_CanExecute()
        {
            return _ribbonViewModel.ScantlingsRibbonCommands.NewTrvPlatePartCommand.CanExecute();
        }

        void AddTrvPlate_Executed()
        {
            TrvPlateStiffener2DIntersect.ShowSpans = false;
            TrvStiffener2DIntersect.ShowSpans = false;
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.NewTrvPlatePartCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void SplitAtY_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _ribbonViewModel.ScantlingsRibbonCommands.SplitAtYCommand.CanExecute();
        }

        void SplitAtY_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.SplitAtYCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void SplitAtZ_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _ribbonViewModel.ScantlingsRibbonCommands.SplitAtZCommand.CanExecute();
        }

        void SplitAtZ_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.SplitAtZCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void AlignNodes_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _ribbonViewModel.ScantlingsRibbonCommands.AlignNodesCommand.CanExecute();
        }

        void AlignNodes_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.AlignNodesCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        bool MoveEndNodes_CanExecute()
        {
            // MoveEndNodes is read as it stands from the ribbon commands and used in the same way
            // as the commands with a Command suffix.
            return _ribbonViewModel.ScantlingsRibbonCommands.MoveEndNodes.CanExecute();
        }

        void MoveEndNodes_Execute()
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.MoveEndNodes.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        void SplitAtCurveDistance_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _ribbonViewModel.ScantlingsRibbonCommands.SplitAtCurveDistanceCommand.CanExecute();
        }

        void SplitAtCurveDistance_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                _ribbonViewModel.ScantlingsRibbonCommands.SplitAtCurveDistanceCommand.Execute();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        static void ChangeBackgroundColor_OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled; the Executed handler copes with a missing editor view model itself.
            e.CanExecute = true;
        }

        void WorkspaceChanged(WorkspaceChanged message)
        {
            // Other workspace actions leave both flags untouched. Only opening, closing or a
            // selection change recomputes them.
            if (message.Action == WorkspaceChangeAction.Opened || message.Action == WorkspaceChangeAction.Closed ||
                message.Action == WorkspaceChangeAction.SelectionChanged)
            {
                var currentWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
                // After a close, or with a non-plugin workspace, this gives false. The else branch
                // then marks compartments editable.
                _useSharedShipDataAndLibraries = currentWorkspace?.UseSharedShipDataAndLibraries ?? false;
                if (_useSharedShipDataAndLibraries)
                {
                    var compAndloads =
                           currentWorkspace?.Items.FirstOrDefault(p => p is CompAndLoads);
                    // In shared mode, editability follows whether the first CompAndLoads item in
                    // Items is checked out to the current user. A missing workspace yields false.
                    _isCompLoadEditable = currentWorkspace?.IsCheckedOutToCurrentUser(compAndloads) ?? false;
                }
                else
                    _isCompLoadEditable = true;
            }
        }

        void MultiUserMessage(MultiUserMessage message)
        {
            // Check-in messages are ignored entirely, as are all messages when ship data and
            // libraries are not shared. After a check-in, the flag keeps its value until the next
            // qualifying WorkspaceChanged message.
            if (message.Action != EnumMultiUserAction.CheckIn && _useSharedShipDataAndLibraries)
            {
                if (!(_workspaceService.CurrentWorkspace is PluginWorkspace currentWorkspace)) return;
                var compAndloads =
                           currentWorkspace.Items.FirstOrDefault(
                               p => p is CompAndLoads);
                // Only messages whose item group includes this workspace's CompAndLoads item
                // change the flag. Checkout sets it true; any other non-check-in action sets it
                // false.
                if (message.ItemGroup.Contains(compAndloads))
                {
                    if (message.Action == EnumMultiUserAction.Checkout)
                        _isCompLoadEditable = true;
                    else
                        _isCompLoadEditable = false;
                }
            }
        }

        /// <summary>
        /// Builds a new CsisShip on every call. It resolves the workspace service again rather than
        /// using the field, and takes the first ship data, frame table and CompAndLoads child of
        /// the workspace.
        /// </summary>
        static CsisShip GetCsisShip()
        {
            // Each missing piece is reported as a NullReferenceException. That is the one
            // exception type the join CanExecute handlers catch to disable their command.
            if (!(ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace is PluginWorkspace workspace)) throw new NullReferenceException("Workspace not found.");
            var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData == null) throw new NullReferenceException("Ship Data not found in Workspace");
            var frameTable = workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            if (frameTable == null) throw new NullReferenceException("Frame Table not found in Workspace");
            var compAndLods = workspace.Children.OfType<CompAndLoads>().FirstOrDefault();
            if (compAndLods == null) throw new NullReferenceException("Compartment and Loads not found in Workspace");

            // The ship is created from the ship data's vessel id. Ship data, frame table and
            // comp-and-loads are then attached in that order from the workspace children found
            // above.
            var csisShip = new CsisShip(shipData.CsisShipData.VesselId);
            csisShip.SetShipData(shipData.CsisShipData);
            csisShip.SetFrameTable(frameTable.CsisFrameTable);
            csisShip.SetCompAndLoads(compAndLods.CsisShip.CompAndLoads);

            return csisShip;
        }

    }
}
