/*
 * Handles the ribbon commands for plate-part editing: adding cut-outs and plate seams, placing
 * background images in the 2D drawing, starting external programs, undo/redo, mirroring and
 * deleting the starboard side. Model edits read the current workspace item, run inside a
 * SuspendDataFlowServiceScope and then publish change messages through eventAggregator so other
 * views refresh. The docked dialogs are driven by boolean properties that the commands toggle.
 * Opening one first calls CloseAllDockDialogs, shows a floating view through _dockDialogService
 * and hooks its Unloaded event to dlg_Unloaded. That handler clears the matching flags, keeps any
 * dialog result in a field and resets the 2D add mode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

using System.Windows.Media.Media3D;
using Microsoft.Win32;

using QuantityTypes;

using log4net;

using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;

using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Obrezo.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.ImageMapper.Views;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Commons.StructuralModelConcept;
using DynamicGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using System.Diagnostics;
using GALDALOR.Nauticus.ShipData;
using System.IO.Compression;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using GALDALOR.Nauticus.HullGeometry.UI;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class Commands : ViewModelBase
    {
        #region AddCetOut Command
        /// <summary>
        /// Builds a cut-out on the selected panel from the settings held in AddCutOut. It then
        /// regenerates the panel's strakes and cut-out faces and publishes the change. It returns
        /// silently when the workspace item is not a StructuralPartModel, and the data-flow scope
        /// is disposed on every return path.
        /// </summary>
        public void AddCutOutCmd()
        {
            using (new SuspendDataFlowServiceScope(true, false))
            {
                StructuralPartModel scantlings = Workspace.CurrentItem as StructuralPartModel;

                if (scantlings == null)
                {
                    return;
                }

                ResultItem result = null;

                // The scantlings view is forced before the selection is read, so the parent panel
                // comes from that view's selection.
                ForceSetScantlingsView();
                // Only a Panel selection can host a cut-out. Any other selection leaves result
                // null, and the method ends with the console hint below.
                Panel parent = _selectedItem as Panel;

                if (parent != null)
                {
                    // Becomes null when the panel's structural part is not a CrossSectionPart, and
                    // the change message then carries a null part.
                    CrossSectionPart parentDefinition = parent.StructuralPart as CrossSectionPart;


                    // For a Simplified cut-out, Mode picks which distance is passed. With Mode
                    // DistanceFromNode, DistanceFromNode is sent; otherwise DistanceFromStiffener
                    // is sent. The selected node and stiffener are passed either way. A Type
                    // matching neither case leaves result null.
                    switch (AddCutOut.Type)
                    {
                        case CutOutType.Simplified:
                            result = CreateCutOutHelper.AddSimplifiedCutout(parent, AddCutOut.SelectedSegment, AddCutOut.Breadth,
                                AddCutOut.Mode == OpeningMode.DistanceFromNode ? AddCutOut.DistanceFromNode : AddCutOut.DistanceFromStiffener,
                                AddCutOut.Mode, AddCutOut.SelectedNode, AddCutOut.SelectedStiffener);

                            break;

                        case CutOutType.General:
                            result = CreateCutOutHelper.CreateGeneralUVCutOut(parent, AddCutOut.Path);
                            break;
                    }


                    // Regeneration runs whenever a panel was selected, even if the cut-out failed,
                    // so strakes are rebuilt first and cut-out faces after them from the panel's
                    // current state.
                    CreatePlatesHelper.RegenStrakes(parent);
                    CreateCutOutHelper.RegenCutoutFaces(parent);

                    // The part is stamped as modified even when no cut-out was created.
                    scantlings.LastModified = DateTime.Now;

                    // The message is published for any non-null result, including one with Error
                    // status. The created object is cast to CutOut and becomes null if it is
                    // another type.
                    if (result != null)
                    {
                        eventAggregator.Publish(new
                            CrossSectionChanged(CrossSectionChangeAction.Create,
                                CrossSectionChangeMode.Structure,
                                parentDefinition,
                                 new List<object> { result.ObjectCreated as CutOut }));
                    }
                }

                // Errors are only written to the console, after the change message has already
                // gone out.
                if (result != null && result.Status == ResultStatus.Error)
                {
                    Console.WriteLine(result.Message);
                    return;
                }

                // A null result means no panel was selected or the cut-out type matched no case.
                if (result == null)
                {
                    Console.WriteLine("Could not perform operation. Please select proper parent object.");
                }

            }

        }

        /// <summary>
        /// Disabled while nodes are being added in 2D. Otherwise it depends on the dialog's own
        /// validation of its inputs.
        /// </summary>
        public bool CanAddCutOut()
        {
            return !InAddNodeMode && AddCutOut.Validate();
        }
        #endregion
        #region Background Image

        /// <summary>
        /// Lets the user pick an image file and adds it to the current drawing as a selectable
        /// bitmap icon, then switches to selection if possible. Cancelling the dialog does nothing,
        /// and load failures are logged rather than thrown.
        /// </summary>
        private void AddBackgroundImage()
        {
            var dialog = new OpenFileDialog { Filter = "Image files (*.png, *.jpg, *.bmp)|*.png;*.jpg;*.bmp | All files (*.*)|*.*" };

            if (dialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                try
                {
                    var imageURL = new GrBitmap(new Uri(dialog.FileName));
                    var iconBitmap = new GrBitmapSelectIcon();
                    // The bitmap is registered as the icon's dependency first, so the call that
                    // adds figures with their dependencies receives both.
                    iconBitmap.Dependencies.Add(imageURL);
                    DynamicGeometry.Actions.AddFigureAndDependencies(DrawingHost.CurrentDrawing, iconBitmap);
                    if (CanSelect())
                    {
                        Select();
                    }
                }
                catch (Exception ex)
                {
                    GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to export: ", ex);
                }
            }
        }

        /// <summary>
        /// Needs a current drawing to add the image to, and is blocked while add-node mode is
        /// active.
        /// </summary>
        private bool CanAddBackgroundImage()
        {
            return !InAddNodeMode && DrawingHost?.CurrentDrawing != null;
        }

        /// <summary>
        /// Starts image clipping by hiding the main window and waiting for the map view model to
        /// report an ImageUri change. Everything after that happens inside the property-changed
        /// handler.
        /// </summary>
        private void ClipBackgroundImage()
        {
            var mapViewModel = new MapViewModel {IsStandAlone = false};
        
            Application.Current.MainWindow?.Hide();

            mapViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "ImageUri")
                {
                    // The main window is shown again before the mapping dialog opens, so it can
                    // serve as the dialog's owner and centre point.
                    Application.Current.MainWindow?.Show();
                    var mappingWindow = new MappingWindow();
                    mappingWindow.DataContext = mapViewModel;
                    mappingWindow.Owner = Application.Current.MainWindow;
                    mappingWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    var result = mappingWindow.ShowDialog();
                    if (result.GetValueOrDefault())
                    {
                        try
                        {
                            // The clipped image is saved to the shared temp path that LoadClipp
                            // reads. BeginInvoke queues the load on the dispatcher, so it runs
                            // after this handler has returned.
                            mapViewModel.SaveAs(_tmpImageFile);
                            Application.Current.Dispatcher.BeginInvoke(new AfterClipDelegate(LoadClipp));
                        }
                        catch (Exception ex)
                        {
                            // Save failures are shown to the user in a message box, whereas the
                            // other image paths only log them.
                            MessageBox.Show("Unable to save. " + ex.Message);
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Unlike CanAddBackgroundImage, this is not blocked by add-node mode.
        /// </summary>
        private bool CanClipBackgroundImage()
        {
            return DrawingHost?.CurrentDrawing != null;
        }

        /// <summary>
        /// Adds the image saved by the clipping step to the drawing in the same way as
        /// AddBackgroundImage. It does nothing when the temp file does not exist, for example when
        /// the mapping dialog was not confirmed.
        /// </summary>
        public void LoadClipp()
        {
            var fileName = _tmpImageFile;
            if (!File.Exists(fileName))
                return;
            try
            {
                var imageURL = new GrBitmap(new Uri(fileName));
                var iconBitmap = new GrBitmapSelectIcon();
                iconBitmap.Dependencies.Add(imageURL);
                DynamicGeometry.Actions.AddFigureAndDependencies(DrawingHost.CurrentDrawing, iconBitmap);
                if (CanSelect())
                {
                    Select();
                }
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to export: ", ex);
            }
        }
        #endregion
        #region Start Rule Calculator

        /// <summary>
        /// Starts the rule calculator executable. The working directory comes from settings and
        /// falls back to a fixed install folder when the setting is null. The argument is the
        /// configured file or an empty string. Start failures, such as a missing executable, are
        /// logged and not rethrown.
        /// </summary>
        private void StartRuleCalculator()
        {
            try
            {
                Log.DebugFormat("{0} Starting: {1} args: {2}",
                                MethodBase.GetCurrentMethod(),
                                Path.Combine(Properties.Settings.Default.RuleCalculaterExeFilePath ?? @"C:\Program Files (x86)\OBBEBEX\NauticusHull\January2015\", "RuleCalculator.exe"),
                                Properties.Settings.Default.RuleCalculatorNhRcFile ?? "");

                // FileName holds only the executable name, while the directory is supplied
                // separately as WorkingDirectory.
                var process = new Process
                    {
                        StartInfo =
                            {
                                WorkingDirectory = Properties.Settings.Default.RuleCalculaterExeFilePath ?? @"C:\Program Files (x86)\OBBEBEX\NauticusHull\January2015\",
                                Arguments = Properties.Settings.Default.RuleCalculatorNhRcFile ?? "",
                                FileName = "RuleCalculator.exe"
                            }
                    };
                process.Start();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}: ", ex);
            }

        }

        /// <summary>
        /// Always enabled, since any problem starting the process is handled inside
        /// StartRuleCalculator.
        /// </summary>
        private bool CanStartRuleCalculator()
        {

            return true;
        }
        #endregion

        #region Start 3D Beam
        /// <summary>
        /// Starts the beam program. A fixed folder is used as the working directory only if it
        /// exists, and empty otherwise. The example file is passed only if it exists there.
        /// Failures are logged.
        /// </summary>
        private void Start3DBeam()
        {
            try
            {
                string workingDir = Directory.Exists(@"C:\\Documents\\MELVENIX\\Nauticus\\Vessels\\BDO7P\\WFDepot") ? @"C:\\Documents\\MELVENIX\\Nauticus\\Vessels\\BDO7P\\WFDepot" : "";
                // The file name is wrapped in quotes because it contains spaces and must reach the
                // process as a single argument.
                string arguments = File.Exists(Path.Combine(workingDir, @"D31162_grillage_frame_38_55_Full Load_RV5_jdoe.clb")) ? "\"D31162_grillage_frame_38_55_Full Load_RV5_jdoe.clb\"" : "";
                Log.DebugFormat("{0} Starting: {1} workingDir: {2} args: {3}",
                    MethodBase.GetCurrentMethod(),
                    @"3D-Beam.exe",
                    workingDir,
                    arguments);
                var process = new Process
                {
                    StartInfo =
                    {
                        WorkingDirectory = workingDir,
                        Arguments = arguments,
                        FileName = "3D-Beam.exe"
                    }
                };
                process.Start();
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}: ", ex);
            }
        }

        /// <summary>
        /// Always enabled; failures are handled inside Start3DBeam.
        /// </summary>
        private bool CanStartStart3DBeam()
        {
            return true;
        }
        #endregion

        #region Undo / Redo
        /// <summary>
        /// Undo and Redo delegate to the current drawing's action manager. They rely on their Can
        /// checks having confirmed that a drawing exists.
        /// </summary>
        private void Undo()
        {
            DrawingHost.CurrentDrawing.ActionManager.Undo();
        }
        private bool CanUndo()
        {
            return DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.ActionManager.CanUndo;
        }
        private void Redo()
        {
            DrawingHost.CurrentDrawing.ActionManager.Redo();
        }
        private bool CanRedo()
        {
            return DrawingHost.CurrentDrawing != null && DrawingHost.CurrentDrawing.ActionManager.CanRedo;
        }

        #endregion

        /// <summary>
        /// Opens the add-geometry dialog modally and applies its view model only when the dialog
        /// returns true. A false or null result discards the input. Exceptions are logged under the
        /// modelling category with only their message.
        /// </summary>
        private void AddGeometryResourceTo3DModel()
        {
            try
            {
                AddGeometryTo3DModelView view = new AddGeometryTo3DModelView();
                var vm = new AddGeometryTo3DModelViewModel(false);
                view.DataContext = vm;
                if (view.ShowDialog().GetValueOrDefault())
                {
                    vm.Apply();
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
            }
        }

        /// <summary>
        /// Mirrors the current geometry part under a busy cursor and then publishes a workspace
        /// Modified message so listeners refresh. It does nothing for other item types, and
        /// failures are logged.
        /// </summary>
        private void Mirror()
        {
            try
            {
                GeometryPartConceptModel p = Workspace.CurrentItem as GeometryPartConceptModel;
                if (p == null)
                {
                    return;
                }

                MouseCursor.SetBusyState();
                p.Mirror();
                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, Workspace));
            }
            catch (Exception ex)
            {
                LogService.Error("Failed to mirror cross section", ex);
            }
        }

        /// <summary>
        /// All three conditions must hold. An exception during the check disables the command
        /// instead of reaching the UI.
        /// </summary>
        private bool CanMirror()
        {
            try
            {
                GeometryPartConceptModel p = Workspace.CurrentItem as GeometryPartConceptModel;
                return p != null && this.CanRunAnyCommand<GeometryPartConceptModel>() && p.CanMirror();
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Follows the same steps as Mirror, but without a try/catch, so exceptions from
        /// DeleteStarboard reach the caller.
        /// </summary>
        private void DeleteStarboard()
        {
            GeometryPartConceptModel p = Workspace.CurrentItem as GeometryPartConceptModel;

            if (p == null)
            {
                return;
            }

            MouseCursor.SetBusyState();
            p.DeleteStarboard();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, Workspace));
        }

        /// <summary>
        /// Same checks as CanMirror, using the part's own starboard-deletion test.
        /// </summary>
        private bool CanDeleteStarboard()
        {
            try
            {
                GeometryPartConceptModel p = Workspace.CurrentItem as GeometryPartConceptModel;
                return p != null && this.CanRunAnyCommand<GeometryPartConceptModel>() && p.CanDeleteStarboard();
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Setting a flag to false runs its setter, which closes that dialog through the dock
        /// service. Flags that are already false are skipped by each setter's change check shown
        /// here. Every opening setter shown calls this first, so opening one of these dialogs
        /// closes the others in the list.
        /// </summary>
        private void CloseAllDockDialogs()
        {
            IsNewCutOutDialogOpen = false;
            IsNewPlateDialogOpen = false;
            IsNewTrvPlateDialogOpen = false;
            IsNewLongStiffenersDialogOpen = false;
            IsNewTrvStiffenersDialogOpen = false;
            IsNewGeneralStiffenersDialogOpen = false;
            IsNewMainFrameDialogOpen = false;
            IsCopyScantlingsDialogOpen = false;
            IsSplitOrTrimScantlingsDialogOpen = false;
            IsSplitAtYDialogOpen = false;
            IsSplitAtZDialogOpen = false;
            IsNewPlateSeamDialogOpen = false;
            IsNewDetailedCutOutDialogOpen = false;
            IsEditNodeCoordinatesDialogOpen = false;
        }

        /// <summary>
        /// Runs when any docked dialog is unloaded and clears the flag for that view type. Where
        /// the flag is still true, this also closes the dock entry. For the copy, set-value and
        /// move-end-nodes views, it first stores the view's Result for the pending operation. The
        /// 2D add mode is reset for every sender, including unmatched ones.
        /// </summary>
        private void dlg_Unloaded(object sender, RoutedEventArgs e)
        {
            // Both plate views share one dock title, so both plate flags are cleared together.
            if (sender is AddPlateView | sender is AddGeneralPlateView)
            {
                IsNewPlateDialogOpen = false;
                IsNewTrvPlateDialogOpen = false;
            }
            else if (sender is AddCutOutView)
            {
                IsNewCutOutDialogOpen = false;
            }
            else if (sender is AddDetailedCutOutView)
            {
                IsNewDetailedCutOutDialogOpen = false;
            }
            else if (sender is AddLongStiffenersView || sender is AddLongStiffenersView2D)
            {
                IsNewLongStiffenersDialogOpen = false;
            }
            else if (sender is AddTrvStiffenersView)
            {
                IsNewTrvStiffenersDialogOpen = false;
            }
            else if (sender is AddGeneralPathStiffenerView)
            {
                IsNewGeneralStiffenersDialogOpen = false;
            }
            else if (sender is AddMainFrameView)
            {
                IsNewMainFrameDialogOpen = false;
            }
            else if (sender is CopyStiffenerView)
            {
                var view = sender as CopyStiffenerView;
                if (view != null)
                {
                    _startCopyScantlings = view.Result;
                }
                IsCopyScantlingsDialogOpen = false;
            }
            else if (sender is SplitOrTrimStiffenersView)
            {
                IsSplitOrTrimScantlingsDialogOpen = false;
            }
            else if (sender is AddPlateSeamView)
            {
                IsNewPlateSeamDialogOpen = false;
            }
            else if (sender is EditNodeCoordinatesView)
            {
                IsEditNodeCoordinatesDialogOpen = false;
            }
            else if (sender is SetValueView)
            {
                var view = sender as SetValueView;
                if (view != null)
                {
                    _startSplitAtResult = view.Result;
                }
                IsSplitAtYDialogOpen = false;
                IsSplitAtZDialogOpen = false;
                IsSplitAtCurveDistanceDialogOpen = false;
                IsAlignNodesDialogOpen = false;
            }
            else if (sender is MoveEndNodesView)
            {
                var view = sender as MoveEndNodesView;
                if (view != null)
                {
                    _startMoveEndNodesResult = view.Result;
                }

                IsMoveEndNodesDialogOpen = false;
            }
            ResetAddModeIn2D();
        }
        /// <summary>
        /// True only when the current item is a transverse bulkhead or structural part and a
        /// current 2D projection exists. The shell flag from the projection lookup is ignored.
        /// </summary>
        private bool Is2DProjectionDefined()
        {
            if (DrawingViewModel.CurrentWorkspaceItem is TransverseBulkheadPart ||
                DrawingViewModel.CurrentWorkspaceItem is StructuralPart)
            {
                return DrawingViewModel?.GetCurrentProjection(out bool isShell) != null;
            }
            return false;
        }

        #region NewPlateSeam

        private bool CanNewPlateSeam()
        {
            return this.CanRunAnyCommand<StructuralPartModel>() && Is2DProjectionDefined();
        }

        /// <summary>
        /// Switches the 2D drawing into plate-seam add mode and starts defining a general seam
        /// path. AvoidUpdateSelectionDuringAddNode is set before add mode is enabled. Failures are
        /// logged as warnings.
        /// </summary>
        private void NewPlateSeam()
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    AvoidUpdateSelectionDuringAddNode = true;
                    DrawingViewModel.EnableAddMode<PlateSeam>(this);
                    StartDefiningANewGeneralPlateSeam();
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, e.Message, e);
            }
        }

        /// <summary>
        /// Initializes a plate seam against the current projection and its projected panels. It
        /// selects the panel that owns the seam's path and asks the 2D view to collect path nodes.
        /// It returns null when initialization fails or the path is not a GeneralUVPath.
        /// </summary>
        public GeneralUVPath StartDefiningANewGeneralPlateSeam()
        {
            using (new InitializationScope())
            {
                PlateSeam result;
                result = StructuralModelCommands.InitializeGeneralPlateSeamCommand(DrawingViewModel.GetCurrentProjection(out var _), DrawingViewModel.GetProjectedPanels());

                if (result == null)
                {
                    return null;
                }

                Workspace.PublishSelectionChanged((result.Path as GeneralUVPath)?.GeneralPanel, this);
                // MaxNumberOfNodes = 2 limits node picking for the seam path to two points.
                eventAggregator.Publish(new AddNodeModeChanged { Mode = AddNodeMode.PathNodes, Type = AddNodeType.GeneralLoad, MaxNumberOfNodes = 2 });

                var path = result.Path as GeneralUVPath;
                return path;
            }
        }

        /// <summary>
        /// Creates plate seams on the panel chosen in the seam dialog, reading the current item
        /// from PluginWorkspace rather than Workspace. The busy cursor is set before the data-flow
        /// scope is entered.
        /// </summary>
        public void NewPlateSeam3D()
        {
            try
            {
                MouseCursor.SetBusyState();

                using (new SuspendDataFlowServiceScope(true, false))
                {
                    StructuralPartModel scantlings = PluginWorkspace.CurrentInstance().CurrentItem as StructuralPartModel;

                    if (scantlings == null)
                    {
                        return;
                    }

                    // SelectedPanel is assigned before the null check, so a missing panel also
                    // clears the current selection before the message box is shown.
                    SelectedPanel = _addPlateSeams.Panel;

                    if (SelectedPanel == null)
                    {
                        MessageBox.Show("Could not add plate seams. No panel selected.", "Error defining plate seams", MessageBoxButton.OK);
                        return;
                    }

                    ForceSetScantlingsView();

                    var results = AddPlateSeams.CreateSeams(scantlings);
                    OnPlateSeamsCreated(scantlings, results);
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to create plate seams. An unexpected error occured.", e);
            }

        }

        /// <summary>
        /// Prints every result but publishes only the seams from completed results. For example,
        /// with three results of which two completed and one failed, the console shows all three
        /// and the AddItem message carries two seams. Nothing is published when no result
        /// completed.
        /// </summary>
        private static void OnPlateSeamsCreated(StructuralPartModel structuralPart, List<ResultItem> results)
        {
            var createdSeams = results.Where(r => r.Status == ResultStatus.Completed).Select(r => r.ObjectCreated).OfType<PlateSeam>().ToList();
            PrintResultsToConsole(results);
            if (results.Any(r => r.Status == ResultStatus.Completed))
            {
                PluginWorkspace.PublishModelChangedMessage(structuralPart, ModelChangeMode.AddItem, createdSeams, null);
            }
        }
        #endregion

        private bool CanNewPlatePart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }
        /// <summary>
        /// Toggles the flag; the property setter does the opening and closing.
        /// </summary>
        private void NewPlatePart()
        {
            try
            {
                IsNewPlateDialogOpen = !IsNewPlateDialogOpen;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Acts only when the value changes. Opening closes the other dialogs, shows a floating
        /// AddPlateView bound to ScantlingsViewModel and stores ShowFloating's return value, so the
        /// flag stays false if the service did not show the view. Closing removes the dock entry by
        /// title. Either way, property change is raised after the field is updated.
        /// </summary>
        public bool IsNewPlateDialogOpen
        {
            get => _isNewPlateDialogOpen;
            private set
            {
                if (value != _isNewPlateDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        var view = new AddPlateView { DataContext = ScantlingsViewModel };
                        view.Unloaded += dlg_Unloaded;
                        _isNewPlateDialogOpen = _dockDialogService.ShowFloating(view, DIALOG_TITLE_NEW_PLATES, false);
                        // Restores the last used tab once the view has been handed to the dock
                        // service.
                        view.LoadPreviousTab();
                    }
                    else
                    {                        
                        // The plate and general plate dialogs share DIALOG_TITLE_NEW_PLATES, so
                        // closing by this title closes whichever of them is shown.
                        _dockDialogService.Close(DIALOG_TITLE_NEW_PLATES);
                        _isNewPlateDialogOpen = false;
                    }
                    RaisePropertyChanged("IsNewPlateDialogOpen");
                }
            }
        }

        #region New TRV Plate Part

        private bool CanNewTrvPlatePart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }
        private void NewTrvPlatePart()
        {
            try
            {
                IsNewTrvPlateDialogOpen = !IsNewTrvPlateDialogOpen;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Works like IsNewPlateDialogOpen for the general plate view. Before opening, it makes
        /// sure the plate material is one of the listed materials. After showing, it switches the
        /// 2D view to general plate add mode and forces the scantlings view.
        /// </summary>
        public bool IsNewTrvPlateDialogOpen
        {
            get => _isNewTrvPlateDialogOpen;

            private set
            {
                if (value != _isNewTrvPlateDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        SetDefaultGeneralPlateMaterial();
                        var view = new AddGeneralPlateView { DataContext = ScantlingsViewModel };
                        view.Unloaded += dlg_Unloaded;
                        _isNewTrvPlateDialogOpen = _dockDialogService.ShowFloating(view, DIALOG_TITLE_NEW_PLATES, false);
                        SetAddGeneralPlateModeIn2D();
                        ForceSetScantlingsView();
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_PLATES);
                        _isNewTrvPlateDialogOpen = false;
                    }

                    // 3D face or panel picking follows the final field value on both paths, so a
                    // dialog that failed to show also leaves picking off. View3D may be null.
                    View3D?.EnableFaceOrPanelPicking(_isNewTrvPlateDialogOpen);
                    RaisePropertyChanged("IsNewTrvPlateDialogOpen");
                }
            }
        }
        #endregion

        #region New Plate Seam 
        private bool CanNewPlateSeamPart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }
        private void NewPlateSeamPart()
        {
            try
            {
                IsNewPlateSeamDialogOpen = !IsNewPlateSeamDialogOpen;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The seam dialog is bound to AddPlateSeams, which gets OnLoaded after the view is shown
        /// and OnUnloaded before the dock entry is closed.
        /// </summary>
        public bool IsNewPlateSeamDialogOpen
        {
            get => _isNewPlateSeamDialogOpen;

            private set
            {
                if (value != _isNewPlateSeamDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        SetDefaultGeneralPlateMaterial();
                        var view = new AddPlateSeamView { DataContext = AddPlateSeams };
                        view.Unloaded += dlg_Unloaded;
                        _isNewPlateSeamDialogOpen = _dockDialogService.ShowFloating(view, DIALOG_TITLE_NEW_PLATE_SEAMS, false);
                        AddPlateSeams.OnLoaded();
                        SetAddGeneralPlateModeIn2D();
                    }
                    else
                    {
                        AddPlateSeams.OnUnloaded();
                        _dockDialogService.Close(DIALOG_TITLE_NEW_PLATE_SEAMS);
                        _isNewPlateSeamDialogOpen = false;
                    }
                    RaisePropertyChanged("IsNewPlateSeamDialogOpen");
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces the plate material with the first listed one when the current material is not
        /// in the list. For keys [A, B], material C becomes A, while B stays B. An empty list
        /// leaves the material unchanged.
        /// </summary>
        private void SetDefaultGeneralPlateMaterial()
        {
            var materialIds =
                ScantlingsViewModel.ScantlingsRibbonCommands.MaterialListWithoutDefineFromZonesOption.Select(
                    m => m.Key).ToList();

            if (materialIds.Count > 0 &&
                !materialIds.Contains(ScantlingsViewModel.ScantlingsRibbonCommands.AddPlate.Material))
            {
                ScantlingsViewModel.ScantlingsRibbonCommands.AddPlate.Material = materialIds[0];
            }
        }

        #region New Cut-out Part
        private bool CanNewCutOutPart()
        {
            return this.CanRunAnyCommand<StructuralPartModel>();
        }

        /// <summary>
        /// Unlike the other toggles, this one has no try/catch, so exceptions from the setter reach
        /// the caller.
        /// </summary>
        private void NewCutOutPart()
        {
            IsNewCutOutDialogOpen = !IsNewCutOutDialogOpen;
        }

        /// <summary>
        /// Unlike the other dialog flags, this setter is public, so code outside the class can also
        /// open or close the cut-out dialog.
        /// </summary>
        public bool IsNewCutOutDialogOpen
        {
            get => _isNewCutOutDialogOpen;

            set
            {
                if (value != _isNewCutOutDialogOpen)
                {
                    if (value)
                    {
                        CloseAllDockDialogs();
                        var view = new AddCutOutView { DataContext = ScantlingsViewModel };
                        view.Unloaded += dlg_Unloaded;
                        _isNewCutOutDialogOpen = _dockDialogService.ShowFloating(view, DIALOG_TITLE_NEW_CUTOUT, false);
                    }
                    else
                    {
                        _dockDialogService.Close(DIALOG_TITLE_NEW_CUTOUT);
                        _isNewCutOutDialogOpen = false;
                    }
                    RaisePropertyChanged("IsNewCutOutDialogOpen");
                }
            }
        }
        #endregion


    }
}
