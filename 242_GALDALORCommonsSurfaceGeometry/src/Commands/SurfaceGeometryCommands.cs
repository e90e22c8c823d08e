/*
 * Holds the ribbon commands for surface-geometry parts: importing a part file into the current
 * plugin workspace, reloading a part, updating the model and exporting outer-shell surfaces to a
 * command file. The constructor wires each DelegateCommand to an action and, for some, a
 * can-execute check; these resolve the current workspace through the service container on every
 * access instead of caching it. An imported part becomes a SurfaceWorkspaceItem, is bound as a
 * script variable under its file name, and is announced with a "Geometry" CategoryChanged message.
 * Export gathers non-combined surfaces from every geometry item, shows an options dialog and then
 * a save dialog, derives section positions from GeniEExportViewModel and passes them to
 * ExportToGenieCommand while ExportGroup acts as a progress indicator. GeniEExportViewModel is
 * shared state: importing a part and deleting the project set it to null, so the next export
 * builds it again from the current surfaces.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using log4net;
using Microsoft.Win32;
using Surface = GALDALOR.Commons.SurfaceGeometry.Geometry.Surface;
using SurfaceCombined = GALDALOR.Commons.SurfaceGeometry.Geometry.SurfaceCombined;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Commons.SurfaceGeometry.Commands
{
    public class SurfaceGeometryCommands
    {
        #region Variables

        /// <summary>
        /// Resolved once in the constructor; each imported part is bound through it under the part
        /// name, so scripts can reach the item by that name.
        /// </summary>
        readonly private IScriptingService _scriptingService = null;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Properties

        public DelegateCommand UndoCommand { get; private set; }
        public DelegateCommand RedoCommand { get; private set; }

        public DelegateCommand ProjectNewCommand { get; private set; }
        public DelegateCommand ProjectOpenCommand { get; private set; }
        public DelegateCommand ProjectSaveCommand { get; private set; }
        public DelegateCommand ProjectSaveAsCommand { get; private set; }

        public DelegateCommand AddPartCommand { get; private set; }
        public DelegateCommand AddFemPartCommand { get; private set; }

        public DelegateCommand UpdateModelCommand { get; private set; }
        public DelegateCommand ExportGeniECommand { get; private set; }

        /// <summary>
        /// Export toggles the Visibility of this panel as its progress indicator, so it must be
        /// assigned before an export reaches the save step.
        /// </summary>
        public StackPanel ExportGroup { get; set; }

        /// <summary>
        /// Kept between exports so dialog settings carry over; null makes the next export build a
        /// new model from the surfaces it collects.
        /// </summary>
        public ExportViewModel GeniEExportViewModel { get; set; }

        public string Script { get; set; }

        /// <summary>
        /// Resolved again on every access; the as-cast yields null when the current workspace is
        /// not a PluginWorkspace, which is what the can-execute checks test for.
        /// </summary>
        private PluginWorkspace Workspace
        {
            get
            {
                var service = ServiceContainer.Current.Resolve<IWorkspaceService>();
                return service.CurrentWorkspace as PluginWorkspace;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Resolves the scripting service, so ServiceContainer.Current must already be configured
        /// when this object is created.
        /// </summary>
        public SurfaceGeometryCommands()
        {
            _scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();

            ProjectNewCommand = new DelegateCommand(ProjectNew);
            ProjectOpenCommand = new DelegateCommand(ProjectOpen);
            // CanSave returns false, so the Save command stays disabled.
            ProjectSaveCommand = new DelegateCommand(ProjectSave, CanSave);
            ProjectSaveAsCommand = new DelegateCommand(ProjectSaveAs);

            AddPartCommand = new DelegateCommand(AddPart, CanAddPart);
            AddFemPartCommand = new DelegateCommand(AddFemPart);

            UpdateModelCommand = new DelegateCommand(UpdateModel, CanUpdateModel);
            ExportGeniECommand = new DelegateCommand(ExportToGeniE, CanExportToGeniE);
        }

        #endregion

        #region Methods

        public void ProjectNew()
        {

        }

        public void ProjectOpen()
        {

        }

        public void ProjectSave()
        {

        }

        public bool CanSave()
        {
            return false;
        }

        public void ProjectSaveAs()
        {

        }

        /// <summary>
        /// Clearing the export view model means the next export rebuilds its settings from the
        /// surfaces present at that time.
        /// </summary>
        public void ProjectDelete(object sender, ExecutedRoutedEventArgs e)
        {
            Console.WriteLine("Project Delete");
            GeniEExportViewModel = null;
        }

        /// <summary>
        /// A FrameTable item must already be in the workspace; without one only an info box is
        /// shown. The part name is the chosen file name without its extension, e.g. "Hull.dat"
        /// gives "Hull", and it serves as both the item name and the script variable name.
        /// Cancelling the file dialog returns with nothing changed. Any exception is written to the
        /// console and the log rather than propagated.
        /// </summary>
        public async void AddPart()
        {
            try
            {               
                // A null Workspace throws here, and the catch below handles it.
                var workspaceItem = Workspace.GetItemByType(typeof(FrameTableWorkspaceItem)) as FrameTableWorkspaceItem;               
                if (workspaceItem != null)
                {
                    string part = "";
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.InitialDirectory = "C:\\Fabrikam\\Workspaces\\NauticusHull\\ClientRoot";                    
                    if (openFileDialog.ShowDialog() == true)
                    {
                        string fullpath = openFileDialog.FileName;
                        part = Path.GetFileNameWithoutExtension(fullpath);

                        var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

                        var item = new SurfaceWorkspaceItem();
                        item.Name = part + "Workspace";

                        item.Name = part;
                        item.FileName = Path.GetFileName(fullpath);
                        // The item reads its content from this stream before it is added to the
                        // workspace, so a failing open leaves the workspace unchanged.
                        Stream stream = storageService.GetClientInputStream(fullpath);
                        item.Open(stream);
                        Workspace.Items.Add(item);
                        _scriptingService.BindVariable(part, item);
                        var messagingService = ServiceContainer.Current.Resolve<IMessagingService>();
                        // The "Geometry" category message lets listeners switch to the geometry
                        // view once the new item is present.
                        messagingService.Publish(new CategoryChanged() { CategoryName = "Geometry" });
                        Console.WriteLine("Part \"" + part + "\" added successfully.");
                        // Remove exisiting ExportViewmodel in case on an import after a need for an export
                        GeniEExportViewModel = null;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("Please import a FrameTable before importing geometry", "Info", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
            }
        }

        /// <summary>
        /// True only when the workspace holds a FrameTable item whose facade has a non-null
        /// FrameTable. It reads the workspace through IPluginService rather than the Workspace
        /// property, and a null or failed cast anywhere along that chain throws, which the catch
        /// turns into false.
        /// </summary>
        private bool CanAddPart()
        {
            if (Workspace == null)
            {
                return false;
            }

            try
            {
                var svc = (ServiceContainer.Current.Resolve<IPluginService>()) as PluginService;
                var workSpace = (svc.Workspace) as PluginWorkspace;
                var workspaceItem = workSpace.GetItemByType(typeof(FrameTableWorkspaceItem)) as FrameTableWorkspaceItem;
                var facade = workspaceItem.ModelFacade as FrameTableModelFacade;
                return (facade.FrameTable != null);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reloads a part from a known path without a dialog. The loaded item replaces the current
        /// workspace item only when their names match; otherwise it is not added to the workspace
        /// but is still bound as a script variable. A null or empty path returns at once.
        /// </summary>
        public async void SilentAddPart(string fullPathName)
        {
            try
            {
                if (string.IsNullOrEmpty(fullPathName))
                    return;

                string part = "";
                string fullpath = fullPathName;

                part = Path.GetFileNameWithoutExtension(fullpath);

                var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

                var item = new SurfaceWorkspaceItem();
                item.Name = part + "Workspace";

                item.Name = part;
                item.FileName = Path.GetFileName(fullpath);
                Stream stream = storageService.GetClientInputStream(fullpath);
                item.Open(stream);
                // Example: a path ending "Hull.dat" with a current item named "Hull" removes that
                // item and inserts the new one at the same index, so the item keeps its place in
                // Items.
                if (item.Name == Workspace.CurrentItem.Name)
                {
                    int index = Workspace.Items.IndexOf(Workspace.CurrentItem);
                    Workspace.Items.RemoveAt(index);
                    Workspace.Items.Insert(index, item);
                }
                _scriptingService.BindVariable(part, item);
                var messagingService = ServiceContainer.Current.Resolve<IMessagingService>();
                messagingService.Publish(new CategoryChanged() { CategoryName = "Geometry" });
                Console.WriteLine("Part \"" + part + "\" was reverted successfully.");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
            }
        }

        public void AddFemPart()
        {
            
        }

        /// <summary>
        /// The returned task is not awaited, so this try covers only the synchronous start;
        /// failures during the export itself are handled by the catch inside ExportToGeniEAsync.
        /// </summary>
        public void ExportToGeniE()
        {
            try
            {
                ExportToGeniEAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
            }
        }

        /// <summary>
        /// The options dialog runs first, then the save dialog. The export runs only when both
        /// return true and a file name is given. Standard mode builds evenly spaced transverse
        /// positions with fixed settings. Detailed mode takes fore and aft angles and intersection
        /// positions from the view model.
        /// </summary>
        public async Task ExportToGeniEAsync()
        {
            try
            {
                var workspaceItems = Workspace.GetItemsByCategory("Geometry");

                var exportingSurfaces = new List<Surface>();
                foreach (var workspaceItem in workspaceItems)
                {
                    var item = workspaceItem as SurfaceWorkspaceItem;
                    if (item != null)
                    {
                        var surfaces = new List<Surface>();
                        // Combined surfaces are skipped, so only plain surfaces from every
                        // geometry item reach the export.
                        item.GetOuterShellSurfaces(surfaces);

                        foreach (var surface in surfaces)
                        {
                            if (!(surface is SurfaceCombined))
                            {
                                exportingSurfaces.Add(surface);
                            }
                        }
                    }
                }
                var transversePositionsAft = new List<Double>();
                var transversePositionsTrans = new List<Double>();
                var transversePositionsFwd = new List<Double>();

                //Launch export dialog
                var resultDialog = new ExportDialog();

                // When a previous model exists, its settings are copied into a new one, and the
                // surfaces gathered in this call are used only when there is no previous model.
                if (GeniEExportViewModel == null)
                {
                    GeniEExportViewModel = new ExportViewModel(exportingSurfaces);
                }
                else
                {
                    GeniEExportViewModel = new ExportViewModel(GeniEExportViewModel);
                }
                
                resultDialog.DataContext = GeniEExportViewModel;
                // Set up now but shown only after the options dialog is accepted.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".js";
                saveFileDialog.Filter = "GeniE Command Files (.js)|*.js";
                saveFileDialog.InitialDirectory = "C:\\Documents\\Fabrikam\\Surfaces";

                bool? dialogResult = null;
                // An exception from the options dialog is traced through LogHelper with logging
                // switched on just for this message; dialogResult then stays null and no export
                // happens.
                try
                {
                    dialogResult = resultDialog.ShowDialog();
                }
                catch (Exception ex)
                {
                    LogHelper.DoLog = true;
                    string message = "Exception in: " + System.Reflection.MethodBase.GetCurrentMethod() + " => " + ex.Message;
                    LogHelper.Trace(message);
                    LogHelper.DoLog = false;
                }
                
                if (dialogResult == true)
                {
                    dialogResult = saveFileDialog.ShowDialog();
                    if (dialogResult == true && !String.IsNullOrEmpty(saveFileDialog.FileName))
                    {
                        // Hidden again after the export or in the outer catch, so a thrown error
                        // does not leave the indicator showing.
                        showProgressBar();
                        string filePath = saveFileDialog.FileName; 

                        //Export results
                        if (!GeniEExportViewModel.DetExport)
                        {
                            // The exception thrown here is caught by the outer catch, which logs
                            // it and hides the progress indicator.
                            if (GeniEExportViewModel.StdFrom == null || GeniEExportViewModel.StdTo == null)
                            {
                                throw new Exception("X interval needs to be defined!");
                            }
                            else if (GeniEExportViewModel.StdTo > GeniEExportViewModel.StdFrom &&
                            GeniEExportViewModel.StdStep > 1)
                            {
                                // Produces StdStep positions including both ends. Example: From 0,
                                // To 10, Step 3 gives an interval of 10 / 2 = 5, the loop adds 0
                                // and 5, and To adds 10.
                                for (int i = 0; i < GeniEExportViewModel.StdStep - 1; i++)
                                {
                                    transversePositionsAft.Add((double)(GeniEExportViewModel.StdFrom +
                                                               i * ((GeniEExportViewModel.StdTo - GeniEExportViewModel.StdFrom) /
                                                               (GeniEExportViewModel.StdStep - 1))));
                                }
                                // The end point is appended as To itself rather than computed, so
                                // it lands exactly on the interval end.
                                transversePositionsAft.Add((double)GeniEExportViewModel.StdTo);

                                ExportToGenieCommand exp = new ExportToGenieCommand();

                                // Fore and aft sections are turned off, 25 is passed where the
                                // detailed path passes PointCount, and the grid options are fixed:
                                // DeckMin cut, C1 continuity, mirrored, uniform point grid.
                                await exp.ExportToGeniE(exportingSurfaces, filePath,  //Surface collection, save path

                                    false, 0, null, //Aft ship export
                                    false, 0, null, //Fwd ship export
                                    transversePositionsAft,
                                    25, new GridOptions() { CutType = EnumCutType.DeckMin, ContinuityCriterion = EnumContinuityType.C1, Mirror = true, PointGridType = EnumPointGridType.Uniform});
                            }
                            else
                            {
                                // An invalid interval is only reported on the console; execution
                                // still reaches hideProgressBar below.
                                Console.WriteLine("Export to GeniE failed: The 'To' value has to be larger than the 'From' value and the number of steps must be larger than 1");
                            }
                        }
                        else if (GeniEExportViewModel.DetExport)
                        {
                            // An empty angle list is passed as null and turns EnableFwdShip off in
                            // the view model, and that setting persists into the next export
                            // because the model is copied forward.
                            foreach (Helpers.Degree d in GeniEExportViewModel.DegFwdCollection)
                            {
                                transversePositionsFwd.Add(d.Degrees);
                            }
                            if (transversePositionsFwd.Count == 0)
                            {
                                transversePositionsFwd = null;
                                GeniEExportViewModel.EnableFwdShip = false;
                            }

                            foreach (Helpers.Degree d in GeniEExportViewModel.DegAftCollection)
                            {
                                transversePositionsAft.Add(d.Degrees);
                            }
                            if (transversePositionsAft.Count == 0)
                            {
                                transversePositionsAft = null;
                                GeniEExportViewModel.EnableAftShip = false;
                            }

                            // Unlike the angle lists, an empty intersection list is passed as an
                            // empty list, not null.
                            foreach (Intersection i in GeniEExportViewModel.IntsecCollection)
                            {
                                transversePositionsTrans.Add(i.xPos);
                            }

                            ExportToGenieCommand exp = new ExportToGenieCommand();

                            await exp.ExportToGeniE(exportingSurfaces, filePath, //Surface collection, save path

                                GeniEExportViewModel.EnableAftShip, GeniEExportViewModel.AftFanPos, transversePositionsAft, //Aft ship export
                                 GeniEExportViewModel.EnableFwdShip, GeniEExportViewModel.FwdFanPos, transversePositionsFwd, //Fwd ship export
                                 transversePositionsTrans,
                                 GeniEExportViewModel.PointCount, GeniEExportViewModel.GridOptions);
                        }
                        hideProgressBar();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Log.Error(ex);
                hideProgressBar();
            }
        }

        /// <summary>
        /// ExportGroup is dereferenced directly, so it must be assigned before this runs.
        /// </summary>
        private void showProgressBar()
        {
            ExportGroup.Visibility = Visibility.Visible;
        }

        private void hideProgressBar()
        {
            ExportGroup.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// True as soon as any geometry item is a SurfaceWorkspaceItem whose GeometryPart has at
        /// least one surface; it is false without a workspace, without geometry items or when no
        /// item qualifies.
        /// </summary>
        private bool CanExportToGeniE()
        {
            if (Workspace == null)
            {
                return false;
            }

            var workspaceItems = Workspace.GetItemsByCategory("Geometry");
            if (workspaceItems.Count <= 0)
            {
                return false;
            }

            var workspaceItem = workspaceItems.FirstOrDefault();

            foreach (var item in workspaceItems)
            {
                workspaceItem = item as SurfaceWorkspaceItem;
                if (workspaceItem != null)
                {
                    var part = ((GeometryModelFacade)workspaceItem.ModelFacade).GeometryPart;
                    if (part != null && part.Surfaces.Count > 0)
                    {

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Acts only on the first geometry item and returns quietly if that item is not a surface
        /// item. The index access relies on CanUpdateModel having confirmed the list is not empty.
        /// WorkspaceChanged is published after the facade update so that listeners see the updated
        /// model.
        /// </summary>
        public void UpdateModel()
        {
            var workspaceItems = Workspace.GetItemsByCategory("Geometry");
            var workspaceItem = workspaceItems[0] as SurfaceWorkspaceItem;
            if (workspaceItem == null)
            {
                return;
            }

            workspaceItem.ModelFacade.Update();

            var messagingService = ServiceContainer.Current.Resolve<IMessagingService>();
            messagingService.Publish<WorkspaceChanged>();
        }

        /// <summary>
        /// Requires only at least one geometry item of any type, which is the condition UpdateModel
        /// needs for its first-item access.
        /// </summary>
        public bool CanUpdateModel()
        {
            if (Workspace == null)
            {
                return false;
            }
            var workspaceItems = Workspace.GetItemsByCategory("Geometry");

            return workspaceItems.Count > 0;
        }

        #endregion
    }
}
