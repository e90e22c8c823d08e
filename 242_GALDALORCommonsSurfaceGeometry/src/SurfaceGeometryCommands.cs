/*
 * Exposes the surface-geometry actions of the workspace as ICommand properties, each a
 * DelegateCommand built in the constructor that pairs an action with a can-execute check. Nearly
 * every check and action reads the current PluginWorkspace and its selection context at the moment
 * it runs, so results follow whatever is current then. Edits (mirror, join, explode, split,
 * dissolve) change the model and then publish a WorkspaceChanged message. Explode, split and
 * dissolve wrap their edits in a geometry undo scope on the first surface's parent part and reset
 * the selection after a change. Two floating dialogs, copy/translate and clipping planes, are
 * toggled through bool properties whose setters open or close them and raise property change. A
 * shared Unloaded handler resets those flags when the user closes a dialog.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Parser;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using Observable = GALDALOR.Commons.Plugin.Model.Observable;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Derives from Observable so the two dialog-open flags can notify bound UI through
    /// RaisePropertyChanged.
    /// </summary>
    public class SurfaceGeometryCommands : Observable
    {
        private readonly IWorkspaceService workspaceService;
        private readonly ICuttingPlanesService cuttingPlanesService;
        private readonly IDialogService dialogService;
        private readonly IDockDialogService dockDialogService;

        /// <summary>
        /// Logger keyed to the declaring type; only the import failure path in AddPart writes to
        /// it.
        /// </summary>
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Built once in the constructor and reused on every opening of the copy/translate dialog,
        /// which is why the setter activates and deactivates it rather than replacing it.
        /// </summary>
        private readonly CopyTranslate3DViewModel _copyTranslateViewModel;
        public IUserControl ViewControl { get; set; }

        public SurfaceGeometryCommands(IWorkspaceService workspaceService, ICuttingPlanesService cuttingPlanesService, IDialogService dialogService,
            IEventAggregator eventAggregator)
        {
            this.workspaceService = workspaceService;
            this.cuttingPlanesService = cuttingPlanesService;
            this.dialogService = dialogService;
            this.eventAggregator = eventAggregator;
            // Resolved from the global container rather than passed in, so IDockDialogService must
            // be registered before this class is constructed.
            this.dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();

            // Execute and can-execute pairs; a command name does not always match its method:
            // JoinSurfacesCommand runs CreateScantlingsPanelFromSurfaces and
            // DissolveCombinedSurfacesCommand runs SplitCombinedSurfaces.
            AddPartCommand = new DelegateCommand(AddPart, CanAddPart);
            MirrorCommand = new DelegateCommand(Mirror, CanMirror);
            MirrorSelectedCommand = new DelegateCommand(MirrorSelected, CanMirrorSelected);

            SetCuttingPlanesCommand = new DelegateCommand(SetCuttingPlanes, CanSetCuttingPlanes);
            CopyTranslate3DDialogCommand = new DelegateCommand(CopyTranslate3DDialogOpen, CanCopyTranslate);
            JoinSurfacesCommand = new DelegateCommand(CreateScantlingsPanelFromSurfaces, CanCreateScantlingsPanelFromSurfaces);
            ExplodeSurfacesCommand = new DelegateCommand(ExplodeSurfaces, CanExplodeSurfaces);
            DissolveCombinedSurfacesCommand = new DelegateCommand(SplitCombinedSurfaces, CanSplitCombinedSurfaces);
            SplitSurfacesCommand = new DelegateCommand(SplitSurfaces, CanSplitSurfaces);
            // Commands = this gives the view model a route back to this object and its services.
            _copyTranslateViewModel = new CopyTranslate3DViewModel()
            {
                Commands = this,
            };
        }


        public ICommand AddPartCommand { get; private set; }
        public ICommand MirrorCommand { get; private set; }
        public ICommand MirrorSelectedCommand { get; private set; }
        public ICommand SetCuttingPlanesCommand { get; private set; }
        public ICommand CopyTranslate3DDialogCommand { get; private set; }
        public ICommand JoinSurfacesCommand { get; private set; }
        public ICommand ExplodeSurfacesCommand { get; private set; }
        public ICommand DissolveCombinedSurfacesCommand { get; private set; }
        public ICommand SplitSurfacesCommand { get; private set; }

        /// <summary>
        /// Null when there is no current workspace or when it is not a PluginWorkspace. The Can*
        /// methods guard with ?., while actions such as Mirror and AddPart dereference it directly
        /// and expect their can-execute check to have passed.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                return workspaceService.CurrentWorkspace as PluginWorkspace;
            }
        }

        /// <summary>
        /// Has the signature of a routed command handler but only writes a line to the console.
        /// </summary>
        public void ProjectDelete(object sender, ExecutedRoutedEventArgs e)
        {
            Console.WriteLine("Project Delete");
        }

        /// <summary>
        /// Mirrors only the current item, and only if it is a geometry part; the change message is
        /// published even when nothing was mirrored.
        /// </summary>
        public void Mirror()
        {
            var part = Workspace.CurrentItem as IGeometryPart;
            part?.Mirror();

            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
        }

        /// <summary>
        /// Without a selection context or selected objects it returns with no change. Otherwise it
        /// hands geometry parts and surface concepts to the helper as two separate lists; no
        /// WorkspaceChanged message is published here.
        /// </summary>
        public void MirrorSelected()
        {
            var selected = Workspace.SelectionContext?.SelectedObjects;

            if (selected == null)
                return;

            SurfaceConceptHelper.Mirror(selected.OfType<IGeometryPart>().ToList());
            SurfaceConceptHelper.Mirror(selected.OfType<SurfaceConceptBase>().ToList());
        }

        public bool CanMirror()
        {
            return Workspace?.CurrentItem is IGeometryPart;
        }

        /// <summary>
        /// True only when the workspace has at least one geometry part among its direct children
        /// and the selection holds at least one ISurface or IGeometryPart; every other path falls
        /// through to false.
        /// </summary>
        public bool CanMirrorSelected()
        {
            if (Workspace != null)
            {
                bool anyParts = Workspace.Children.Any(c => c is IGeometryPart);
                if (anyParts)
                {
                    if (Workspace?.SelectionContext?.SelectedObjects != null)
                    {
                        bool anySurfaces = Workspace.SelectionContext.SelectedObjects.Any(s => s is ISurface);

                        bool anyGeometryParts = Workspace.SelectionContext.SelectedObjects.Any(s => s is IGeometryPart);

                        return anySurfaces || anyGeometryParts;
                    }
                }
            }

            return false;

        }
        /// <summary>
        /// Import flow: require a frame table, pick a file, create a geometry part concept named
        /// after the file, parse the file into it, publish the change and report the elapsed time.
        /// Any exception is logged, shown to the user and swallowed.
        /// </summary>
        public void AddPart()
        {
            // Without a frame table in the workspace the import stops with an information box,
            // matching the CanAddPart check.
            var frame = Workspace.Children.OfType<FrameTable>().FirstOrDefault();

            if (frame == null)
            {
                MessageBox.Show("Please import a FrameTable before importing geometry", "Info", MessageBoxButton.OK,
                    MessageBoxImage.Information, MessageBoxResult.OK);
                return;
            }

            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    InitialDirectory = @"C:\MELVENIX\Workspaces\NauticusHull\Vessels",
                };

                // ShowDialog returns a nullable bool, so both cancel and null skip the import.
                var result = openFileDialog.ShowDialog(Application.Current.MainWindow);
                if (result == true)
                {
                    string filename = openFileDialog.FileName;

                    // Example: a picked file named "Hull.txt" gives a part named "Hull" whose
                    // FileName is "Hull.geometry".
                    string partName = Path.GetFileNameWithoutExtension(filename);
                    // The concept is created before the file is parsed so the parser has a part to
                    // fill.
                    var part = workspaceService.CreateConcept<GeometryPartConcept>(workspaceService.CurrentWorkspace, partName);
                    var ws = workspaceService.CurrentWorkspace as PluginWorkspace;

                    part.Name = partName;
                    part.FileName = partName + ".geometry";

                    // Wait cursor for the parse; it is cleared in the catch block and again after
                    // it, so every path leaves it reset.
                    Mouse.OverrideCursor = Cursors.Wait;

                    var sw = new Stopwatch();
                    sw.Start();
                    ReadSoldemexScript(filename, part);
                    sw.Stop();

                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
                    // Example: 2345 ms becomes 2.345 s and the "0.#" format prints "2.3"; the
                    // invariant culture keeps the decimal point independent of locale.
                    Console.WriteLine("Geometry \"" + partName + "\" imported successfully in "
                                      + (sw.ElapsedMilliseconds / 1000.0).ToString("0.#", CultureInfo.InvariantCulture) + " seconds");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
                // Cleared before the message box so the error dialog does not show a wait cursor.
                Mouse.OverrideCursor = null;
                MessageBox.Show("Failed to import geometry: " + ex.Message, "Error", MessageBoxButton.OK,
                    MessageBoxImage.Error, MessageBoxResult.OK);
            }
            // Runs after success, cancel or a caught failure.
            Mouse.OverrideCursor = null;
        }



        /// <summary>
        /// Same frame-table test as AddPart; with no workspace the ?. yields null and the check
        /// returns false.
        /// </summary>
        private bool CanAddPart()
        {
            var frame = Workspace?.Children.OfType<FrameTable>().FirstOrDefault();
            return frame != null;

        }

        /// <summary>
        /// Needs the storage service as the concrete PluginStorageService and throws otherwise. It
        /// opens the file through storage and configures the parser before importing into the part.
        /// It then makes the part current, selects its first surface if any, stamps the newest XML
        /// version and raises the part's geometry-changed notification. Returns the importer's
        /// result, which AddPart ignores.
        /// </summary>
        internal bool ReadSoldemexScript(string fileNamePath, GeometryPartConcept part)
        {
            var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            if (storage == null)
                throw new Exception("Plugin storage service is not set");

            var stream = storage.GetClientInputStream(fileNamePath);

            // Parser configuration is set before the import call that uses it.
            ParserOptions.ParseOuterShellSurfaces();
            var res = MacroParserHelper.ImportFileAndCreateConcepts(stream, part);

            Workspace.CurrentItem = part;
            // Guarded so an import that produced no surfaces leaves the selection untouched.
            if (part.Surfaces.Count > 0)
                Workspace.SelectionContext.SetSelected(part.Surfaces[0]);

            // Stamped after import so the part is marked with the current model version.
            part.CurrentXmlVersion = ModelVersion.NewestXmlVersion;

            part.OnGeometryChanged();

            return res;
        }

        private void ShowProgressBar()
        {
        }

        private void HideProgressBar()
        {
        }


        /// <summary>
        /// False with no workspace open; otherwise the selection must hold only non-outer-shell
        /// panels or only outer-shell scantlings, as judged by the selection helper.
        /// </summary>
        private bool CanCopyTranslate()
        {
            if (!IsWorkspaceOpened())
            {
                return false;
            }

            return CopyTranslate3D_SelectionHandling.IsOnlyNonOuterShellPanelsSelected() ||
                   CopyTranslate3D_SelectionHandling.IsOnlyOuterShellSacntlingsSelected();
        }



        /// <summary>
        /// Only flips the flag; the property setter does the opening and closing.
        /// </summary>
        private void CopyTranslate3DDialogOpen()
        {
            IsCopyTranslate3DDialogOpen = !IsCopyTranslate3DDialogOpen;
        }

        private bool _isCopyTranslate3DDialogOpen;
        /// <summary>
        /// The title is also the key passed to Close, so ShowFloating and Close must use the same
        /// string.
        /// </summary>
        private const string DIALOG_TITLE_COPY_TRANSLATE_3D = "Copy";

        /// <summary>
        /// Setting the current value does nothing, so repeated sets never reopen or double-close
        /// the dialog.
        /// </summary>
        public bool IsCopyTranslate3DDialogOpen
        {
            get { return _isCopyTranslate3DDialogOpen; }
            set
            {
                if (value != _isCopyTranslate3DDialogOpen)
                {
                    // Opening activates the shared view model, builds the parent control with it
                    // as DataContext and binds the two child controls to its plane and delta
                    // definitions.
                    if (value)
                    {
                        // Open dialog
                        this._copyTranslateViewModel.Activate();

                        var dia = new CopyTranslate3DParentControl()
                        {
                            DataContext = _copyTranslateViewModel
                        };
                        dia.SamePlaneControl.DataContext = _copyTranslateViewModel.CopyToPlanesDefinition;
                        dia.DifferentPlanesControl.DataContext = _copyTranslateViewModel.CopyDeltaXYZDefinition;

                        // Lets the user closing the floating window reset this flag through
                        // dlg_Unloaded.
                        dia.Unloaded += dlg_Unloaded;

                        // The flag takes the ShowFloating result, so a dialog that fails to show
                        // leaves it false while the property change is still raised.
                        _isCopyTranslate3DDialogOpen = dockDialogService.ShowFloating(dia, DIALOG_TITLE_COPY_TRANSLATE_3D, Size.Empty, false, true);
                    }
                    else
                    {
                        // Deactivated before the dock window is closed by its title.
                        this._copyTranslateViewModel.Deactivate();
                        dockDialogService.Close(DIALOG_TITLE_COPY_TRANSLATE_3D);
                        _isCopyTranslate3DDialogOpen = false;
                    }
                    RaisePropertyChanged("IsCopyTranslate3DDialogOpen");
                }
            }
        }

        /// <summary>
        /// Event raised when the user closes a child window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void dlg_Unloaded(object sender, RoutedEventArgs e)
        {
            // The copy dialog goes through the property setter, which also deactivates the view
            // model and asks the dock service to close the title.
            if (sender is CopyTranslate3DParentControl)
            {
                IsCopyTranslate3DDialogOpen = false;
            }
            else if (sender is ClippingView)
            {
                // The clipping dialog flag is set on the field and announced by hand, so no second
                // Close is requested for a window already unloading.
                _isCuttingPlanesDialogOpen = false;
                RaisePropertyChanged("IsCuttingPlanesDialogOpen");
            }
        }

        /// <summary>
        /// Backing field of IsCuttingPlanesDialogOpen; writing it directly skips the open/close
        /// logic and the change notification.
        /// </summary>
        public bool _isCuttingPlanesDialogOpen = false;
        private const string DIALOG_TITLE_CLIPPING = "Clipping planes";

        private bool CanSetCuttingPlanes()
        {
            return IsWorkspaceOpened();
        }

        private void SetCuttingPlanes()
        {
            IsCuttingPlanesDialogOpen = !IsCuttingPlanesDialogOpen;
        }

        /// <summary>
        /// Each opening builds a fresh ClippingViewModel wired to the cutting planes service and
        /// seeded with its current planes, shown in a fixed 300 by 260 view.
        /// </summary>
        public bool IsCuttingPlanesDialogOpen
        {
            get { return _isCuttingPlanesDialogOpen; }
            set
            {
                if (value != _isCuttingPlanesDialogOpen)
                {
                    if (value)
                    {
                        // Open dialog
                        var viewModel = new ClippingViewModel()
                        {
                            cuttingPlanesService = this.cuttingPlanesService
                        };

                        // Read at open time, so the dialog starts from the service's state at that
                        // moment.
                        IEnumerable<Plane> planes = cuttingPlanesService.GetCuttingPlanes();
                        viewModel.SetCuttingPlanes(planes);

                        var dia = new ClippingView()
                        {
                            Width = 300,
                            Height = 260,
                            DataContext = viewModel,
                        };

                        dia.Unloaded += dlg_Unloaded;

                        // As with the copy dialog, the flag keeps whatever ShowFloating reports.
                        _isCuttingPlanesDialogOpen = dockDialogService.ShowFloating(dia, DIALOG_TITLE_CLIPPING, true, false);
                    }
                    else
                    {
                        // Closes by the clipping title and clears the flag; the property change
                        // below is raised either way.
                        dockDialogService.Close(DIALOG_TITLE_CLIPPING);
                        _isCuttingPlanesDialogOpen = false;
                    }
                    RaisePropertyChanged("IsCuttingPlanesDialogOpen");
                }
            }
        }


        /// <summary>
        /// Checks only that some workspace is current, not that it is a PluginWorkspace.
        /// </summary>
        bool IsWorkspaceOpened()
        {
            return workspaceService.CurrentWorkspace != null;
        }

        /// <summary>
        /// Directly selected surface concepts win; only when there are none does it gather the
        /// surface concepts of selected ISurfaceConceptProvider objects. Never returns null. It is
        /// recomputed on each access. Example: two selected panels providing three surfaces each
        /// and no direct surfaces give six surfaces.
        /// </summary>
        private List<SurfaceConceptBase> SelectedSurfacesToJoinOrExplode
        {
            get
            {
                List<SurfaceConceptBase> surfaces = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(Workspace?.SelectionContext.SelectedObjects);
                if (surfaces == null || surfaces.Count <= 0)
                {
                    var panels = SelectionHelper.GetObjectsOfTypeInSelection<ISurfaceConceptProvider>(Workspace?.SelectionContext.SelectedObjects);
                    surfaces = panels?.SelectMany(p => p.GetSurfaceConceptsOnPanel()).ToList();
                }
                surfaces = surfaces ?? new List<SurfaceConceptBase>();
                return surfaces;
            }
        }

        /// <summary>
        /// Subset of the same selection whose surfaces report IsCombined.
        /// </summary>
        private List<SurfaceConceptBase> SelectedCombinedSurfaces
        {
            get
            {
                return SelectedSurfacesToJoinOrExplode.Where(s => s.IsCombined()).ToList();
            }
        }

        /// <summary>
        /// True when something is selected and none of it is a GeneralPanel3DBase.
        /// </summary>
        public bool CanShowCombineSurfaces()
        {
            // Is something selected?
            if (SelectedSurfacesToJoinOrExplode.Count > 0)
                return SelectedSurfacesToJoinOrExplode.All(s => !(s is GeneralPanel3DBase));
            return false;
        }

        /// <summary>
        /// Same test as CanShowCombineSurfaces.
        /// </summary>
        public bool CanShowExplodeSurfaces()
        {
            // Check if surface object or object with surface concept is selected
            if (SelectedSurfacesToJoinOrExplode.Count > 0)
                return SelectedSurfacesToJoinOrExplode.All(s => !(s is GeneralPanel3DBase));

            return false;
        }

        /// <summary>
        /// All must hold: one selected surface that is combined from a single surface, or not
        /// combined at all, makes this false.
        /// </summary>
        public bool CanShowDissolveCombinedSurfaces()
        {
            // Check if surface object or object with surface concept is selected
            if (SelectedSurfacesToJoinOrExplode.Count > 0)
                return SelectedSurfacesToJoinOrExplode.All(s => s.IsCombined(out List<SurfaceConceptBase> _list) && _list.Count > 1);

            return false;
        }

        /// <summary>
        /// Builds a label from the kinds selected. Example: stiffeners and panels but no plates
        /// give "Connections for selected stiffeners, selected panels"; with nothing of these kinds
        /// the result is "Connections for " and nothing after it.
        /// </summary>
        public string CreateConnectionsText
        {
            get
            {
                var stiffeners = SelectionHelper.GetObjectsOfTypeInSelection<IStiffener>(
                    Workspace?.SelectionContext?.SelectedObjects);
                var plates = SelectionHelper.GetObjectsOfTypeInSelection<IPlate>(
                    Workspace?.SelectionContext?.SelectedObjects);
                var panels = SelectionHelper.GetObjectsOfTypeInSelection<IPanel>(
                    Workspace?.SelectionContext?.SelectedObjects);

                string text = "";
                if (stiffeners.Count > 0)
                    text = "selected stiffeners";
                if (plates.Count > 0)
                {
                    if (!string.IsNullOrEmpty(text))
                        text += ", ";

                    text += "the panels of the selected plates";
                }
                if (panels.Count > 0)
                {
                    if (!string.IsNullOrEmpty(text))
                        text += ", ";

                    text += "selected panels";
                }

                return "Connections for " + text;
            }
        }

        /// <summary>
        /// Needs at least one selected stiffener, and the first one found must not sit inside a
        /// cross-section part.
        /// </summary>
        public bool CanShowSplitScantlings()
        {
            // Check if stiffener is selected
            var stiffeners = SelectionHelper.GetObjectsOfTypeInSelection<IStiffener>(Workspace?.SelectionContext?.SelectedObjects);

            if (!stiffeners.Any() ||
                stiffeners.First().GetAncestor<ICrossSectionPart>() != null) //If we are in a cross section we can not cut scantling in modeller
                return false;
            return true;
        }

        /// <summary>
        /// Enabled whenever the selection yields at least one surface concept.
        /// </summary>
        private bool CanCreateScantlingsPanelFromSurfaces()
        {

            return SelectedSurfacesToJoinOrExplode != null && SelectedSurfacesToJoinOrExplode.Count > 0;
        }

        /// <summary>
        /// Runs the panel-from-surfaces command on the current selection. On a true result it
        /// clears the selection and publishes the change; failures are logged as warnings and not
        /// rethrown.
        /// </summary>
        private void CreateScantlingsPanelFromSurfaces()
        {
            try
            {
                MouseCursor.SetBusyState();

                var surfaces = this.SelectedSurfacesToJoinOrExplode;
                if (surfaces.Count <= 0)
                    return;

                if (CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(surfaces) == true)
                {
                    if (surfaces.Count > 0)
                        this.Workspace.SelectionContext.Reset();

                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to create scantlings panel from surfaces", e);
            }
        }

        /// <summary>
        /// Any, not all: one explodable surface enables the command, and each selected surface is
        /// then tried.
        /// </summary>
        private bool CanExplodeSurfaces()
        {
            if (SelectedSurfacesToJoinOrExplode.Count >= 1)
                return SelectedSurfacesToJoinOrExplode.Any(CreateSurfaceObjectsIn3DModelCommand.CanExplode);
            return false;
        }

        /// <summary>
        /// The undo scope lives on the parent part of the first selected surface and carries script
        /// text built from the selection before any change. Every selected surface is tried, and
        /// Complete is called after the loop. The selection is reset and the change published only
        /// if at least one explode succeeded.
        /// </summary>
        private void ExplodeSurfaces()
        {
            try
            {
                var surface = SelectedSurfacesToJoinOrExplode.FirstOrDefault();
                if (surface == null)
                    return;

                bool anyExploded = false;

                using (var geometryUndoScope = surface.ParentPart.BeginGeometryUndoScope(GetExplodeScriptCommand(), "Explode surface"))
                {
                    MouseCursor.SetBusyState();

                    // Surfaces can be exploded also for panels that are connected to a plate, if combined panels are not included.
                    // If plate is exploded the standard does not work, the surface panel will not be updated
                    List<SurfaceConceptBase> joined = null;
                    foreach (var s in SelectedSurfacesToJoinOrExplode)
                    {
                        if(CreateSurfaceObjectsIn3DModelCommand.TryExplodeSurface(s, out joined))
                            anyExploded = true;
                    }
                    geometryUndoScope.Complete();
                }

                if (anyExploded)
                {
                    this.Workspace.SelectionContext.Reset();

                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to explode surfaces", e);
            }
        }

        /// <summary>
        /// One line per selected surface, each ended by a newline. Example: two surfaces give two
        /// lines.
        /// </summary>
        private string GetExplodeScriptCommand()
        {
            var sb = new StringBuilder();

            foreach (var surface in SelectedSurfacesToJoinOrExplode)
            {
                sb.Append(CreateSurfaceObjectsIn3DModelCommand.GetExplodeScriptCommand(surface));
                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Split uses the same enable rule as explode.
        /// </summary>
        private bool CanSplitSurfaces()
        {
            return CanExplodeSurfaces();
        }

        /// <summary>
        /// Same pattern as ExplodeSurfaces: an undo scope on the first surface's part with script
        /// text built beforehand, each selected surface tried, and the selection reset and change
        /// published only if any split succeeded.
        /// </summary>
        private void SplitSurfaces()
        {
            try
            {
                var surface = SelectedSurfacesToJoinOrExplode.FirstOrDefault();
                if (surface == null)
                    return;

                bool anySplit = false;

                using (var geometryUndoScope = surface.ParentPart.BeginGeometryUndoScope(GetSplitScriptCommand(), "Split surfaces"))
                {
                    MouseCursor.SetBusyState();

                    List<SurfaceConceptBase> joined = null;
                    foreach (var s in SelectedSurfacesToJoinOrExplode)
                    {
                        if(CreateSurfaceObjectsIn3DModelCommand.TrySplitSurface(s, out joined, false))
                            anySplit = true;
                    }
                    geometryUndoScope.Complete();
                }

                if (anySplit)
                {
                    this.Workspace.SelectionContext.Reset();

                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to split surfaces", e);
            }
        }

        /// <summary>
        /// One split script line per selected surface, built before the split runs.
        /// </summary>
        private string GetSplitScriptCommand()
        {
            var sb = new StringBuilder();
            foreach (var surface in SelectedSurfacesToJoinOrExplode)
            {
                sb.Append(CreateSurfaceObjectsIn3DModelCommand.GetSplitScriptCommand(surface));

                sb.AppendLine();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Enabled when any selected surface can be dissolved.
        /// </summary>
        private bool CanSplitCombinedSurfaces()
        {
            if (SelectedSurfacesToJoinOrExplode.Count >= 1)
                return SelectedSurfacesToJoinOrExplode.Any(CreateSurfaceObjectsIn3DModelCommand.CanDissolveCombinedSurface);
            return false;
        }

        /// <summary>
        /// Works only on the combined subset of the selection. The undo scope is taken on the
        /// parent part of its first surface, and the selection is reset and the change published
        /// only if a dissolve succeeded. Errors are logged as warnings.
        /// </summary>
        private void SplitCombinedSurfaces()
        {
            try
            {
                var surfaces = SelectedCombinedSurfaces;

                var surface = surfaces.FirstOrDefault();
                if (surface == null)
                    return;

                bool anySplit = false;

                using (var geometryUndoScope = surface.ParentPart.BeginGeometryUndoScope(GetDissolveScriptCommand(), "Dissolve panels"))
                {
                    MouseCursor.SetBusyState();

                    foreach (var s in surfaces)
                    {
                        if(CreateSurfaceObjectsIn3DModelCommand.TryDissolveCombinedSurface(s))
                            anySplit = true;
                    }
                    geometryUndoScope.Complete();
                }

                if (anySplit)
                {
                    this.Workspace.SelectionContext.Reset();
                    eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Changed, Workspace));
                }
            }
            catch (Exception e)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to dissolve surfaces", e);
            }
        }

        /// <summary>
        /// Iterates the full selection list from SelectedSurfacesToJoinOrExplode, one dissolve line
        /// per surface.
        /// </summary>
        private string GetDissolveScriptCommand()
        {
            var sb = new StringBuilder();
            foreach (var surface in SelectedSurfacesToJoinOrExplode)
            {
                sb.Append(CreateSurfaceObjectsIn3DModelCommand.GetDissolveScriptCommand(surface));
                sb.AppendLine();
            }

            return sb.ToString();
        }

    }
}
