using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ImportExport.Commands;
using GALDALOR.Commons.ImportExport.Model;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Properties;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.UserControls;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.ViewModels;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection; //used for MCrossSection
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using ImportExportIgesPlugin.Model;
using static GALDALOR.Nauticus.Hull.ApplicationMenu.Properties.Settings;
using FileHelper = GALDALOR.Commons.Plugin.Helpers.FileHelper;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;
using Process = System.Diagnostics.Process;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;
using ScantlingsIntersectHelper = GALDALOR.Nauticus.Hull.CommonModels.ScantlingsIntersectHelper;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Commands
{
    //Have to use lambdas because we are not guaranteed that the commands are registered at the time of initializing this class (due to 
    //different initialization order)
    /// <summary>
    /// Commands for ApplicationMenuPlugin
    /// </summary>
    public class ApplicationMenuCommands
    {
        /// <summary>
        /// Callback for the static ProjectOpen. It receives false when the user declines to close
        /// the current workspace, and otherwise the boolean result of the workspace service's
        /// OpenAsync once loading has finished.
        /// </summary>
        public delegate void WorkspaceOpenCompletedCallback(bool workspaceWasOpened);

        /// <summary>
        /// WorkspaceService from Plugin container
        /// </summary>
        private readonly IWorkspaceService workspaceService;

        /// <summary>
        /// These fields are resolved from the service container in field initializers, which run
        /// before the constructor body. The container must therefore already hold these services
        /// when the class is created. PluginStorageService and storageService both resolve
        /// IPluginStorageService and are used interchangeably below.
        /// </summary>
        private readonly IPluginService PluginService = ServiceContainer.Current.Resolve<IPluginService>();
        private readonly IPluginStorageService PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
        private readonly IEventAggregator EventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
        private readonly IGlobalGeometryAndRoomsService _roomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();

        /// <summary>
        /// Path to last used Project
        /// </summary>
        public string MyFileAddressFromRecent;

        /// <summary>
        /// FileName of last used project
        /// </summary>
        public string MyFileNameFromRecent;

        /// <summary>
        /// Name of the workspace to create or save
        /// </summary>
        public string WorkspaceName;

        /// <summary>
        /// Workspace directory
        /// </summary>
        public string WorkspaceDir;

        /// <summary>
        /// Id of the vessel of the workspace
        /// </summary>
        public string VesselID;

        /// <summary>
        /// Command objects for direct binding. Each one is created in the constructor together with
        /// a routed GlobalCommands binding whose Command_ handler calls the same method.
        /// </summary>
        public DelegateCommand Import2DLXCommand { get; }
        public DelegateCommand Export2DLXCommand { get; }
        public DelegateCommand ExportCellTrianglesToCSVCommand { get; }
        public DelegateCommand LockCurrentWorkspaceItemCommand { get; }
        public RelayCommand UnlockCurrentWorkspaceItemCommand { get; }
        public DelegateCommand RefreshCurrentWorkspaceItemCommand { get; }
        public DelegateCommand OpenFrameConverterCommand { get; }
        public DelegateCommand OpenAngleAndPressureDialogCommand { get; }


        /// <summary>
        /// Default Constructor
        /// </summary>
        public ApplicationMenuCommands()
        {
            // Unlike the other services, the workspace service is resolved in the constructor
            // body. All instance methods read CurrentWorkspace through it at call time rather than
            // caching a workspace.
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // New-from-vessel, open, extract and HMX import get no can-execute predicate, so they
            // are always enabled. Save requires a PluginWorkspace, and both archive commands go
            // through CanZip.
            ProjectNewFromVesselCommand = new DelegateCommand(ProjectNewFromVessel);
            ProjectOpenCommand = new DelegateCommand(ProjectOpen);
            ProjectSaveCommand = new DelegateCommand(ProjectSave, CanSave);
            ProjectExtractCommand = new DelegateCommand(ProjectUnZip);
            ProjectImportHmxCommand = new DelegateCommand(ProjectImportHmx);
            ProjectArchiveCommand = new DelegateCommand(ProjectZip, CanZip);
            ProjectArchiveAndSendCommand = new DelegateCommand(ProjectZipAndSend, CanZip);
            // Save As is a RelayCommand because it needs the command parameter: CanProjectSaveAs
            // only enables it when that parameter is a sequence of strings.
            ProjectSaveAsCommand = new RelayCommand(ProjectSaveAs, CanProjectSaveAs);

            // Registering against typeof(Window) attaches the binding to the Window class, not to
            // one instance. An Open command raised from any window is handled here, and a string
            // parameter is treated as a file path.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Open,
                                                                                           OpenCommandExecuted, OpenCommandCanExecute));
            // Close is bound to the parameterless CloseWorkspace and CanCloseWorkspace through a
            // DelegateCommandBinding, so it is only enabled while a PluginWorkspace is current.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new DelegateCommandBinding(ApplicationCommands.Close,
                                                                                                   CloseWorkspace, CanCloseWorkspace));

            // The Save routed command goes through ProjectSaveWithArg, so its parameter can carry
            // the NPS revision marker before the normal non-forced save runs.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Save,
                                                                                          ProjectSaveWithArg, CanSaveWithArg));
            // Save As routed through the window receives the same string-sequence parameter that
            // the RelayCommand above expects.
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.SaveAs,
                                                                                          SaveAsCommandExecuted, SaveAsCommandCanExecute));

            // Import Data decides per invocation from the selected tree node and current item
            // whether it is enabled, and the execute handler passes its parameter on as an
            // optional source path.
            CommandManager.RegisterClassCommandBinding(typeof(Window),new CommandBinding(GlobalCommands.ImportData,
                                                                                        ImportDataCommand_Executed, ImportDataCommand_CanExecute));

            // These GlobalCommands properties are replaced with new RelayCommand objects rather
            // than bound. Controls bound to GlobalCommands.ImportOcx, ExportOcx or NewWorkspace
            // after this point use these lambdas.
            GlobalCommands.ImportOcx = new RelayCommand(p => ImportOcxCommand_Execute(p), p => ImportOcxCommand_CanExecute());
            GlobalCommands.ExportOcx = new RelayCommand(p => ExportOcxCommand_Execute(p), p => ExportOcxCommand_CanExecute());
            GlobalCommands.NewWorkspace = new RelayCommand(p => NewWorkspaceCommand_Execute(p));

            // Each feature from here on follows the same pattern: a command property for direct
            // binding plus a routed binding whose Command_ handler calls the same method.
            Import2DLXCommand = new DelegateCommand(Import2dlx, CanImport2dlx);
            CommandManager.RegisterClassCommandBinding(typeof(Window),new CommandBinding(GlobalCommands.Import2DLX,
                                                                                        Command_Import2dlx, Command_CanImport2dlx));
            Export2DLXCommand = new DelegateCommand(Export2dlx, CanExport2dlx);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.Export2DLX,
                                                                                        Command_Export2dlx, Command_CanExport2dlx));

            ExportCellTrianglesToCSVCommand = new DelegateCommand(ExportCellTriangles, CanExportCellTriangles);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ExportCellTrianglesToCSVCommand,
                                                                                        Command_ExportCellTriangles, Command_CanExportCellTriangles));

            // Locking shared data is only enabled while the workspace uses shared ship data and
            // the workspace reports that it can lock it.
            LockCurrentWorkspaceItemCommand = new DelegateCommand(LockSharedShipData, CanLockSharedShipData);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.LockSharedShipData,
                                                                                           Command_LockSharedShipData, Command_CanLockSharedShipData));

            // Unlock is a RelayCommand, so its can-execute predicate receives a parameter,
            // although the predicate decides only from the current workspace.
            UnlockCurrentWorkspaceItemCommand = new RelayCommand(UnlockSharedShipData, CanUnlockSharedShipData);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.UnlockSharedShipData,
                                                                                           Command_UnlockSharedShipData, Command_CanUnlockCurrentWorkspaceItem));


            // Refresh is enabled only while the workspace reports its shared data as outdated.
            RefreshCurrentWorkspaceItemCommand = new DelegateCommand(RefreshSharedShipData, CanRefreshSharedShipData);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.RefreshSharedShipData,
                                                                                        Command_RefreshSharedShipData, Command_CanRefreshSharedShipData));
            OpenFrameConverterCommand = new DelegateCommand(OpenFrameConverter, CanOpenFrameConverter);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.OpenFrameConverter,
                                                                                        Command_OpenFrameConverter, Command_CanOpenFrameConverter));
            // The angle and pressure dialog needs an existing hull form and at least one load
            // condition of certain types; see CanOpenAngleAndPressureDialog.
            OpenAngleAndPressureDialogCommand = new DelegateCommand(OpenAngleAndPressureDialog, CanOpenAngleAndPressureDialog);
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.OpenAnglePressuresDialog,
                                                                                        Command_OpenAngleAndPressureDialog, Command_CanOpenAngleAndPressureDialog));


            // Settings reconciliation. A non-empty LocalFolder setting that differs from the
            // storage ClientRoot replaces it. ServerRoot then follows: in single-user mode it is
            // LocalFolder\VesselFolderName\_NHServer (for example D:\Work plus Vessels gives
            // D:\Work\Vessels\_NHServer), and in multi-user mode it takes the ServerFolder
            // setting.
            if (! string.IsNullOrEmpty(Default.LocalFolder) &&
                PluginStorageService.ClientRoot != Default.LocalFolder)
            {
                PluginStorageService.ClientRoot = Default.LocalFolder;
                if(!GALDALOR.Commons.Plugin.Storage.PluginStorageService.IsMultiUserEnabled)
                {
                    //So if the user updates the ClientRoot, the ServerRoot should be updated so it points to NH vessel folder
                    PluginStorageService.ServerRoot = Path.Combine(Default.LocalFolder, Default.VesselFolderName, "_NHServer");
                }
                else
                {
                    PluginStorageService.ServerRoot = Default.ServerFolder;
                }
            }
            else if(string.IsNullOrEmpty(Default.LocalFolder))
            {
                //Check for OBBEBEX → MELVENIX change
                if (PluginStorageService.ClientRoot.StartsWith(@"c:\MELVENIX\", StringComparison.InvariantCultureIgnoreCase) &&
                    !Directory.Exists(PluginStorageService.ClientRoot) && Directory.Exists(PluginStorageService.ClientRoot.Replace(@":\MELVENIX\",@":\OBBEBEX\")))
                {
                    // Shown only when no LocalFolder is set, the client root lies under the
                    // renamed default root on drive C, that folder does not exist, and the same
                    // path under the former default root does exist. The message only informs the
                    // user; no path is changed here.
                    MessageBox.Show("Default workspace folder has changed!\n\n" +
                                                     "In conjunction with the rebranding from OBBEBEX to MELVENIX the default workspace folder has changed from C:\\OBBEBEX to C:\\MELVENIX." +
                                                     "To access workspace from previous version of Nauticus Hull you have two options:\n\n" +
                                                     "1.\nGo to File – Options – General and change the Vessel folder to the old OBBEBEX folder.\n" +
                                                     "2.\nExit Nauticus Hull and rename the folder from C:\\OBBEBEX to C:\\MELVENIX." +
                                                     "Please note that this could affect other MELVENIX programs such as GeniE.\n", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                
                // With an empty setting, the current ClientRoot is written back into LocalFolder.
                // After that the setting holds a value, and later starts compare against it in the
                // first branch.
                Default.LocalFolder = PluginStorageService.ClientRoot;
            }

            // VesselsDirectoryName is static on WorkspaceService, so this sets the vessel folder
            // name for every user of that class. An empty setting falls back to "Vessels".
            if (!string.IsNullOrEmpty(Default.VesselFolderName))
            {
                WorkspaceService.VesselsDirectoryName = Default.VesselFolderName;
            }
            else
            {
                WorkspaceService.VesselsDirectoryName = "Vessels";
            }
        }

        #region Import, Export 2Dlx

        /// <summary>
        /// Imports a 2DLX file by opening a dialog
        /// </summary>
        public void Import2dlx()
        {
            // The same filter string is used for the open dialog here and for the save dialog in
            // Export2dlx.
            const string filter = "2dlx Files (*.2dlx)|*.2dlx";

            // Initial directory informtation
            var fileDialog = new Microsoft.Win32.OpenFileDialog
            {
                // Start from the workspace folder (this is usually the root folder - i.e. the source for the currently opened workspace.)
                InitialDirectory = storageService.ClientRoot,
                // Default file extension
                DefaultExt = "*.2dlx",
                // Filter files by extension
                Filter = filter,
                ValidateNames = true,
                AddExtension = true,
                FilterIndex = 0
            };

            // Display OpenFileDialog by calling ShowDialog method
            var result = fileDialog.ShowDialog(Application.Current.MainWindow);

            // ShowDialog returns a nullable bool, so cancelling or closing the dialog (false or
            // null) skips the import.
            if (result == true)
            {
                // Open the selected file to read.
                var theFileName = fileDialog.FileName;
                var caseSweepLongName = Path.GetFileNameWithoutExtension(theFileName);
                // The whole file is read as text and handed to Paste2dlx. Because Paste2dlx is
                // async void, this method returns before the cross-section has been built.
                var string2dlx = FileHelper.OpenTextFile(theFileName);
                Paste2dlx(string2dlx);
            }
        }

        /// <summary>
        /// Creates a CrossSectionPart from the string containing the 2dlx informaton. Does this in an asynchronous Task
        /// ending with this task returning the CrossSectionPart.
        /// </summary>
        /// <param name="newCs"></param>
        /// <param name="ext"></param>
        /// <param name="ship"></param>
        /// <param name="string2dlx"></param>
        /// <returns></returns>
        private Task<CrossSectionPart> Paste2dlxAsync(MCrossSection newCs, MCrossSectionExtent ext, CsisShip ship, string string2dlx)
        {
            // Parsing and model building run on a thread-pool thread inside an
            // InitializationScope. Any exception is logged and swallowed, so the task completes
            // with null instead of faulting, and Paste2dlx turns that null into a user-facing
            // error.
            return Task<CrossSectionPart>.Run(() =>
            {
                CrossSectionPart pasteItem = null;
                using (new InitializationScope(false, false))
                {
                    try
                    {
                        // Reading the 2dlx text fills newCs, including its XPos, so the extent
                        // computed next is centred on the position from the file.
                        HmxHelper.Read2DlxFromString(newCs, string2dlx); //This will throw if the file contains Warpscantillings

                        // For simplicity - set an arbitrary number of frames + / - as a cross-section "extent" 
                        // around the actual x-pos - if the actual x-pos is within the extent precompute should
                        // hopefully work as expected.
                        const double frameExtent = 2000;
                        // The extent spans XPos minus 2000 to XPos plus 2000, converted to frame
                        // numbers through the ship's frame table. For XPos 50000 the frame numbers
                        // are those at positions 48000 and 52000. The same pair is copied into the
                        // first extent of the first cross-section, so both extents agree.
                        double xpos = newCs.XPos;
                        ext.Extent.FromFrameNo = ship.FrameTable.GetFrameNoAtPos(xpos - frameExtent);
                        ext.Extent.ToFrameNo = ship.FrameTable.GetFrameNoAtPos(xpos + frameExtent);
                        // This indexing requires Paste2dlx to have added newCs to
                        // ext.CrossSections and given it at least one extent before calling here.
                        ext.CrossSections[0].Extents[0].FromFrameNo = ext.Extent.FromFrameNo;
                        ext.CrossSections[0].Extents[0].ToFrameNo = ext.Extent.ToFrameNo;

                        // Builds the CrossSectionPart from the classic extent and returns it
                        // through the out parameter. The count of cross-sections kept in memory
                        // comes from the workspace settings.
                        Model3DBuilder.CreateCrossSectionFromClassicExtent(
                            null, ext, ship, WorkspaceSettings.Default.CountCrossSectionsLoadedInMemory, false, out pasteItem,
                            false, 
                            true);
                    }
                    catch (Exception e)
                    {
                        LogService.Error(e);
                    }
                }
                // Null when reading or building threw; the caller treats null as a corrupted or
                // malformed file.
                return pasteItem;
            });
        }

        /// <summary>
        /// Creates a M_CrossSection, MCrossSectionExtension, and CsisShip, sends them to Paste2dlxAsync and assigns the resulting CS to the Workspace. 
        /// </summary>
        /// <param name="string2dlx"></param>
        public async void Paste2dlx(string string2dlx)
        {
            try
            {
                // The wait cursor, progress bar and data-flow suspension set here are all undone
                // in the finally block, whether the import succeeds or throws.
                Mouse.OverrideCursor = Cursors.Wait;
                const string progressBarString = "Loading 2dlx";
                // The progress bar is keyed by its label text; the finally block hides it using
                // the same literal, so the two strings must stay identical.
                StatusBarService.Current.ShowProgressBar(progressBarString, 12);
                // BeginSuspend is paired with EndSuspend in the finally block, so data-flow
                // processing stays suspended for the whole paste, including the awaited background
                // build.
                GALDALOR.Commons.DataFlow.DataFlowService.Service.BeginSuspend();
                // Ship data and frame table are the first children of their types. If there is no
                // workspace, ship data or frame table, the dereferences below throw and the catch
                // logs the error.
                var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
                var ship = ws?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                var frameTable = ws?.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                var newCs = new MCrossSection();
                var ext = new MCrossSectionExtent();
                ext.CrossSections.Add(newCs);
                const double frameExtent = 2000;  // For simplicity - set an arbitrary number of frames + / - as a cross-section "extent" around the actual x-pos - if the actual x-pos is within the extent precompute should hopefully work as expected.
                // This extent is computed from XPos before the 2dlx text has been read.
                // Paste2dlxAsync later overwrites the first extent of the first cross-section with
                // the range around the position read from the file.
                newCs.Extents.Add(new MExtent()
                                   {
                                       FromFrameNo = frameTable.GetFrameNoAtPos(newCs.XPos - frameExtent),
                                       ToFrameNo = frameTable.GetFrameNoAtPos(newCs.XPos + frameExtent)
                                   });
                // A standalone CsisShip is assembled from the workspace's ship data and frame
                // table; the background build uses its frame table to convert positions to frame
                // numbers.
                var csisShip = new CsisShip();
                csisShip.SetShipData(ship.CsisShipData);
                csisShip.SetFrameTable(frameTable.CsisFrameTable);
                // After the await, execution continues on the UI thread's synchronization context,
                // so selecting the item and publishing events below happen on the dispatcher.
                var pasteItem = await Paste2dlxAsync(newCs, ext, csisShip, string2dlx);
                // A null result becomes an exception with a user-readable message, which the catch
                // logs with the display flag set.
                if (pasteItem == null)
                    throw new Exception("Error opening .2dlx file.\nFile has been corrupted or contains errors in format.");
                ws.SelectionContext.SetSelected(pasteItem);
                ws.CurrentItem = pasteItem;
                // If the pasted item reports that completing the paste failed, it is removed again
                // inside an InitializationScope. Selection and current item were already set
                // before this check.
                if (!pasteItem.OnPasteCompleted())
                {
                    using (new InitializationScope(false, false))
                    {
                        ws.DeleteItem(pasteItem);
                    }
                }
                // SwitchedWorkspace is published even when the item was deleted, so views rebuild
                // from the workspace's current contents either way.
                EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws));
                if (pasteItem != null && pasteItem.Name != null)
                    Console.WriteLine(pasteItem.Name + " was imported successfully");
            }
            catch (Exception ex)
            {
                LogService.Error(ex, true);
            }
            finally
            {
                const string progressBarString = "Loading 2dlx";
                // Runs on success and on failure, keeping the progress bar, data-flow suspension
                // and override cursor balanced with the setup at the start.
                StatusBarService.Current.HideProgressBar(progressBarString);
                GALDALOR.Commons.DataFlow.DataFlowService.Service.EndSuspend();
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Checks if creating a 2dlx file is allowed. Always True since no dependency at the moment. 
        /// </summary>
        /// <returns></returns>
        public bool CanImport2dlx()
        {
            // Always enabled as a plain command; the routed binding uses Command_CanImport2dlx
            // instead.
            return true;
        }

        /// <summary>
        /// Pastes the 2dlx text passed as parameter, or opens a file dialog to import a 2dlx file.
        /// </summary>
        private void Command_Import2dlx(object sender, ExecutedRoutedEventArgs e)
        {
            // A string parameter is taken as the 2dlx text itself, not a file path, and is pasted
            // directly. Any other parameter opens the file dialog.
            if (e.Parameter is string)
            {
                Paste2dlx(e.Parameter as string);
            }
            else
            {
                Import2dlx();
            }
        }

        /// <summary>
        /// Checks if the function can be executed. Needs a valid workspace and the original source must be a TreeViewItem and cs category. 
        /// </summary>
        /// <param name="sender">The instance of the command binding</param>
        /// <param param name="e">The CanExecuteRoutedEventArgs</param>
        private void Command_CanImport2dlx(object sender, CanExecuteRoutedEventArgs e)
        {
            var ws = workspaceService.CurrentWorkspace;
            // Enabled only when the event comes from a tree item whose node is the CrossSections
            // category node itself (its object is a PluginCategory), or from the project browser
            // root. Otherwise the event is left unhandled, CanExecute keeps its default of false,
            // and routing continues.
            if (e.OriginalSource is TreeViewItem)
            {
                var selBrowserNode = ((TreeViewItem)e.OriginalSource).DataContext as BrowserNode;
                if (selBrowserNode.Category == "CrossSections" && selBrowserNode.Object is PluginCategory)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                    return;
                }
            }
            else if (e.OriginalSource is ProjectBrowserControl)//if it is the project itself (root
            {
                e.CanExecute = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Export a 2dlx file
        /// </summary>
        public void Export2dlx()
        {
            // Current MWorkspace used
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;

            // 2Dlx can be done for cross sections.
            var selectedCS = ws.CurrentItem as CrossSectionPart;
            // The vessel id becomes the prefix of the suggested file name.
            var vesselName = workspaceService.CurrentWorkspace.VesselId;
            // Without a current cross-section part there is nothing to export, and the method
            // returns silently.
            if (selectedCS == null)
            {
                return;
            }


            // The custom message box returns the index of the pressed button. Only index 0 ("OK")
            // continues; Cancel or any other result ends the export.
            if (MessageBoxExt.Show(Application.Current.MainWindow, "2dlx files are only compatible with January 2018 version and older. Use copy/paste between open workspaces for cross-section exchange in NH20. Continue?",
                                    "Confirm 2dlx limitations",
                                    new[]
                                        {
                                            "OK",
                                            "Cancel",
                                        },
                                    MessageBoxImage.Question, 0) != 0)
            {
                return;
            }

            // Every character that is invalid in a file name is replaced with an underscore. A
            // section named "Frame 12/A" in vessel "V1" gives the suggested name "V1_Frame 12_A".
            string fileString = selectedCS.Name;
            var chars = Path.GetInvalidFileNameChars();
            string filename = new string(fileString.Select(ch => chars.Contains(ch) ? '_' : ch).ToArray());
            // Export 2dlx here
            const string filter = "2dlx Files (*.2dlx)|*.2dlx";

            // Initial directory informtation
            var fileDialog = new Microsoft.Win32.SaveFileDialog
                                {
                                    InitialDirectory = storageService.ClientRoot,
                                    DefaultExt = "*.2dlx",
                                    Filter = filter,
                                    ValidateNames = true,
                                    AddExtension = true,
                                    CheckFileExists = false,
                                    FilterIndex = 0,
                                    FileName = vesselName + '_' + filename
                                };

            // Display SaveFileDialog by calling ShowDialog method
            var result = fileDialog.ShowDialog(Application.Current.MainWindow);

            if (result == true)
            {
                // The busy cursor is set only after the save dialog closes, so the dialog itself
                // is not shown with a wait cursor.
                MouseCursor.SetBusyState();

                var theFileName = fileDialog.FileName;
                // The global intersect mode is saved here and written back after the try/catch.
                // Because the catch swallows errors, the original mode is restored whether the
                // export succeeds or fails.
                var stdIntersectMode = ScantlingsIntersectHelper.IntersectMode;
                try
                {
                    // Clearing the "Export" category first means the log shows only messages from
                    // this export; the catch below logs into the same category.
                    LogService.ClearMessageCategory("Export");

                    //Allow intersect mode selection of surface pipeline to avoid worm red problems!
                    ScantlingsIntersectHelper.IntersectMode =
                        IntersectMode.UseSurfacePipeline;

                    var shipWrapper = new ShipWrapper(new WorkspaceFacade());
                    shipWrapper.UpdateFromWorkspace(); //It is required to update the wrapper object to provide missing data like compLine.

                    // The wrapper converts the workspace cross-section together with the wrapped
                    // ship into the cross-section form written by the 2dlx saver.
                    var csWrapper = new CrossSectionWrapper(selectedCS, shipWrapper.Ship, selectedCS.PositionExpression, selectedCS.PositionExpression);
                    //This is used to remove first part of file name if it contains only the N+{}"1234567890 pattern. Not doing this could change the coordinates in NHE!
                    var csName = csWrapper.CrossSection.Name.TrimStart("()#+1234567890 ".ToCharArray());
                    // TrimStart removes every leading parenthesis, hash, plus sign, digit and
                    // space. For example "12 (A) Midship" becomes "A) Midship".
                    csWrapper.CrossSection.Name = csName;

                    HmxHelper.Save2Dlx(theFileName, csWrapper.CrossSection);

                // Index 0 is "Yes"; only then is Explorer opened with the exported file selected.
                if (MessageBoxExt.Show(Application.Current.MainWindow, "Export to 2dlx format successful.\nDo you want to show the file in Explorer?", "Success",
                                        new[]
                                            {
                                                "Yes",
                                                "No",
                                            },
                                        MessageBoxImage.Question, 0) == 0)
                    {
                        // combine the arguments together
                        // it doesn't matter if there is a space after ','
                        var argument = "/select,\"" + theFileName + "\"";

                        // The /select switch makes Explorer open the containing folder with the
                        // file highlighted. The path is quoted so names with spaces survive
                        // argument parsing.
                        Process.Start("explorer.exe", argument);
                    }
                }
                catch (Exception ex)
                {
                    // Errors go to the "Export" category with the display flag set, so the user is
                    // told the save failed.
                    LogService.ErrorMessage("Export", "Error saving 2dlx file:", ex, true);
                }
                // Reset intersect mode to original
                ScantlingsIntersectHelper.IntersectMode = stdIntersectMode;
            }
        }

        /// <summary>
        /// Checks if a 2dlx file can be exported. Always True since no dependency at the moment.  
        /// Exported as a CrossSectionPart.
        /// </summary>
        /// <returns></returns>
        private bool CanExport2dlx()
        {
            // Always enabled as a plain command; the routed binding uses Command_CanExport2dlx.
            return true;
        }

        /// <summary>
        /// Calls Export2dlx().
        /// </summary>
        private void Command_Export2dlx(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed command's parameter is ignored; the export always uses the workspace's
            // current item.
            Export2dlx();
        }

        /// <summary>
        /// Checks if the function can be executed. Needs a valid worlspace and the original source must be a TreeViewItem and category is CrossSectionPart. 
        /// </summary>
        /// <param name="sender">The instance of the command binding</param>
        /// <param param name="e">The CanExecuteRoutedEventArgs</param>
        private void Command_CanExport2dlx(object sender, CanExecuteRoutedEventArgs e)
        {
            var ws = workspaceService.CurrentWorkspace;
            if (e.OriginalSource is TreeViewItem)
            {
                var selBrowserNode = ((TreeViewItem)e.OriginalSource).DataContext as BrowserNode;
                // Unlike the import check, this needs a specific section: the node must sit in the
                // CrossSections category and hold a CrossSectionPart. Other sources leave the
                // event unhandled with CanExecute false.
                if (selBrowserNode.Category == "CrossSections" && selBrowserNode.Object is CrossSectionPart)
                {
                    e.CanExecute = true;
                    e.Handled = true;
                    return;
                }
            }
        }
        #endregion
        #region CellTriangles
        /// <summary>
        /// Exports the triangles of the selected compartment to a csv file.
        /// </summary>
        public void ExportCellTriangles()
        {
            // Current MWorkspace used
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;

            // Only the first selected object is considered. With an empty selection the export
            // returns without any dialog.
            if (ws.SelectionContext.SelectedObjects.Count < 1)
            {
                return;
            }

            var compartment =  ws.SelectionContext.SelectedObjects[0];
            
            // A first selection that is not a Compartment is ignored silently.
            if (!(compartment is GALDALOR.Commons.SurfaceGeometry.Compartment ))
            {
                return;
            }

            // Export CellTriangles here
            const string filter = "csv Files (*.csv)|*.csv";

            // Initial directory informtation
            var fileDialog = new Microsoft.Win32.SaveFileDialog
            {
                InitialDirectory = storageService.ClientRoot,
                DefaultExt = "*.csv",
                Filter = filter,
                ValidateNames = true,
                AddExtension = true,
                CheckFileExists = false,
                FilterIndex = 0,
                FileName = "CellTriangles"
            };

            // Display SaveFileDialog by calling ShowDialog method
            var result = fileDialog.ShowDialog(Application.Current.MainWindow);

            // Cancelling the save dialog ends the export without writing anything.
            if (result == true)
            {
                MouseCursor.SetBusyState();

                var theFileName = fileDialog.FileName;

                try
                {
                    // Clears "Export" log messages so that the catch below reports only this
                    // attempt.
                    LogService.ClearMessageCategory("Export");
                    // The triangle data is formatted by GeometryMeshHelper; this class only
                    // chooses the target file.
                    ExportCellTrianglesToCSV(theFileName,
                        compartment as GALDALOR.Commons.SurfaceGeometry.Compartment);

                // Index 0 is "Yes"; only then is Explorer opened with the file selected.
                if (MessageBoxExt.Show(Application.Current.MainWindow, "Export to csv format successful.\nDo you want to show the file in Explorer?", "Success",
                                        new[]
                                            {
                                                "Yes",
                                                "No",
                                            },
                                        MessageBoxImage.Question, 0) == 0)
                    {
                        var argument = "/select,\"" + theFileName + "\"";
                        Process.Start("explorer.exe", argument);
                    }
                    
                }
                catch (Exception ex)
                {
                    // Any failure from formatting or writing is logged with the display flag and
                    // not rethrown.
                    LogService.ErrorMessage("Export", "Error saving csv file:", ex, true);
                }
            }
        }

        /// <summary>
        /// Checks if a csv file can be exported. Always True since no dependency at the moment.  
        /// </summary>
        /// <returns></returns>
        private bool CanExportCellTriangles()
        {
            // Always enabled as a plain command; the routed binding checks the selection instead.
            return true;
        }

        /// <summary>
        /// Calls ExportCellTriangles().
        /// </summary>
        private void Command_ExportCellTriangles(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed parameter is ignored; the current selection decides what is exported.
            ExportCellTriangles();
        }

        /// <summary>
        /// Checks if the function can be executed. Needs a valid workspace and selected item must be a compartment. 
        /// </summary>
        /// <param name="sender">The instance of the command binding</param>
        /// <param param name="e">The CanExecuteRoutedEventArgs</param>
        private void Command_CanExportCellTriangles(object sender, CanExecuteRoutedEventArgs e)
        {
            // Current MWorkspace used
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
            // With nothing selected the command is explicitly disabled and the event marked
            // handled, so no other binding is asked.
            if (ws.SelectionContext.SelectedObjects.Count < 1)
            {
                e.CanExecute = false;
                e.Handled = true;
                return;
            }

            // Enabled only when the first selected object is a Compartment. For any other
            // selection the event is left unhandled and CanExecute stays false.
            if ((ws.SelectionContext.SelectedObjects[0] is GALDALOR.Commons.SurfaceGeometry.Compartment))
            {
                // only figure out if we take a compartment for now
                e.CanExecute = true;
                e.Handled = true;
            }
        }

        #region ExtractCellTriangles
        
        /// <summary>
        /// Exports the cell triangles to a csv file.
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="compartment"></param>
        private void ExportCellTrianglesToCSV(String fileNamePath, GALDALOR.Commons.SurfaceGeometry.Compartment compartment)
        {
            // The whole CSV is built as one string in memory and then written in a single save
            // call.
            var csvData = GeometryMeshHelper.GetTrianglesOnCSV(compartment);
            FileHelper.SaveTextFile(fileNamePath, csvData);
        }
        #endregion
        #endregion
        #region FrameConverter dialog
        /// <summary>
        /// Open the Frame Converter dialog with the FrameTable from the open workspace
        /// </summary>
        public void OpenFrameConverter()
        {
            //Get Frametable for current workspace
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
            // Matches on the exact runtime type, so a subclass of FrameTable would not be found
            // here, unlike the OfType lookups elsewhere. With no match, the view model receives a
            // null frame table.
            var frameTable = ws.Children.FirstOrDefault(i => i.GetType() == typeof(FrameTable.Plugin.Model.FrameTable)) as FrameTable.Plugin.Model.FrameTable;
            // The event aggregator is resolved again here, from the same container that supplied
            // the field.
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

            //Create dialog
            var frametableControl = new FrameConverterDialog { 
                WindowStyle = WindowStyle.ToolWindow, 
                Owner = Application.Current.MainWindow };

            #region Calculate Dialog Position
            // get the current mouse position
            var ptMouse = Mouse.GetPosition(Application.Current.MainWindow);
            // Mouse.GetPosition is relative to the main window; PointToScreen turns it into screen
            // coordinates for the dialog's Left and Top.
            var posMouse = Application.Current.MainWindow.PointToScreen(ptMouse);
            var screen = new WpfScreens();
            // MovePositionInside moves the point so that a 300 by 300 area starting there stays on
            // a screen.
            screen.MovePositionInside(ref posMouse, new System.Windows.Size(300,300), true);
            #endregion
            // Each call creates a new view model bound to the current frame table, so each
            // converter window works independently.
            var viewModel = new FrameTableViewModel(eventAggregator)
            {
                FrameTable = frameTable
            };
            frametableControl.DataContext = viewModel;
            frametableControl.Left = posMouse.X;
            frametableControl.Top = posMouse.Y;
            // Show is modeless, so several converter windows can be open at once. Owner keeps them
            // above the main window and closes them with it.
            frametableControl.Show();
        }

        public bool CanOpenFrameConverter()
        {
            // Always enabled.
            return true;
        }

        private void Command_OpenFrameConverter(object sender, ExecutedRoutedEventArgs e)
        {
            OpenFrameConverter();
        }
        private void Command_CanOpenFrameConverter(object sender, CanExecuteRoutedEventArgs e)
        {
            var ws = workspaceService.CurrentWorkspace;
            // The routed command is always enabled and handled here, whatever the workspace state.
            e.CanExecute = true;
            e.Handled = true;
        }
        #endregion
        #region Pressures & AngleControl
        /// <summary>
        /// Invoke dialog to handle pressures and angle for load cases
        /// </summary>
        private static void OpenAngleAndPressureDialog()
        {
            // Sets a busy cursor while the control is created and positioned.
            MouseCursor.SetBusyState();
            try
            {
                // The control is a window owned by the main window and shown as a tool window.
                var angleControl = new AnglesAndPressuresControl
                {
                    WindowStyle = WindowStyle.ToolWindow,
                    Owner = Application.Current.MainWindow,
                };
                
                // get the current mouse position
                var ptMouse = Mouse.GetPosition(Application.Current.MainWindow);
                //Translate to screen position
                var posMouse = Application.Current.MainWindow.PointToScreen(ptMouse);
                var screen = new WpfScreens();
                // Uses the same 300 by 300 placement rule as the frame converter dialog.
                screen.MovePositionInside(ref posMouse, new System.Windows.Size(300,300), true);

                angleControl.Left = posMouse.X;
                angleControl.Top = posMouse.Y;
                // Modeless, so the user can keep working in the main window while it is open.
                angleControl.Show();
            }
            catch (Exception ex)
            {
                // Any exception while creating or showing the control is reported with a hull-form
                // error message and logged with both display flags set.
                MessageBox.Show("Unexpected crash when intersecting 3D hull form. Hull form is possibly corrupted.", "Hull form error", MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    LogService.Error(ex, true, true);
            }
        }

        private bool CanOpenAngleAndPressureDialog()
        {
            // Both conditions are evaluated; the dialog is enabled only when a hull form exists
            // and a qualifying load condition is found.
            var hasHullForm = _roomService.HullFormExists();
            // The null-conditional chain gives null when compartments and loads, its ship, its
            // data set or the condition table is missing, and any of those cases disables the
            // command.
            var cShipCndTable =
                CompAndLoads.CurrentInstance()?.CsisShip?.CompAndLoads?.DataSet?.CLoadConditionTable;
            if (cShipCndTable == null)
            {
                return false;
            }

            // Requires at least one row that is not deleted, whose mType is not null and whose
            // mType is one of 12, 15, 18, 22, 27, 33 or 35. Deleted rows are skipped before any
            // column access.
            var canOpenDialog = cShipCndTable.Count > 0 && cShipCndTable.Any(e => e.RowState != DataRowState.Deleted && !e.IsmTypeNull() && (e.mType == 12 ||
                                                                                            e.mType == 15 ||
                                                                                            e.mType == 18 ||
                                                                                            e.mType == 27 ||
                                                                                            e.mType == 33 ||
                                                                                            e.mType == 22 ||
                                                                                            e.mType == 35));

            return hasHullForm && canOpenDialog;
        }

        private void Command_OpenAngleAndPressureDialog(object sender, ExecutedRoutedEventArgs e)
        {
            OpenAngleAndPressureDialog();
        }

        private void Command_CanOpenAngleAndPressureDialog(object sender, CanExecuteRoutedEventArgs e)
        {
            // The result is computed on each query, so the command follows changes in the hull
            // form and load condition table.
            e.CanExecute = CanOpenAngleAndPressureDialog();
            e.Handled = true;
        }
        #endregion

        #region ZipAndSend
        private bool CanZip()
        {
            // Both archive commands need a current PluginWorkspace and nothing else.
            return HasValidWorkspace();
        }
        #endregion

        #region Share Data
        public void LockSharedShipData()
        {
            try
            {
                // The buttons map to indices 0 "Save workspace", 1 "Discard changes" and 2
                // "Cancel". Any result other than 0 or 1 leaves the workspace untouched.
                int result = MessageBoxExt.Show(Application.Current.MainWindow,
                                                "Workspace must be saved to update shared data.\nDo you want to save workspace?",
                                                "Lock shared data",
                                                new[] { "Save workspace", "Discard changes", "Cancel" },
                                                MessageBoxImage.Question, 0);
                if (result == 0 || result == 1)
                {
                    MouseCursor.SetBusyState();
                    var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
                    // Save path, in order: collect the shared storage items, announce
                    // DeletingLocal for them, save the workspace, lock all shared data, then
                    // announce LockingLocal with the items actually locked.
                    if (result == 0)
                    {
                        var storageItemsToDelete = ws.SharedStorageWsItems();
                        EventAggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.DeletingLocal, ItemGroup = storageItemsToDelete });
                        ws.Save();
                        var lockedItems = ws.LockAllSharedData();
                        EventAggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.LockingLocal, ItemGroup = lockedItems});
                    }
                    else if (result == 1)
                    {
                        // Discard path: the workspace drops its local shared data and returns the
                        // items to reload. Views are refreshed through SwitchedWorkspace before
                        // Refreshing is announced for those items.
                        var storageItemsToRefresh=ws.DiscardAllSharedData();
                        EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws)); // Refreshing with emphasize on CategoryChanged
                        EventAggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.Refreshing, ItemGroup = storageItemsToRefresh });
                    }

                    // Undo history is cleared after either path so that it cannot reach back
                    // across the lock or discard.
                    PluginService.Workspace.GetUndoRedoService()?.Clear();
                }
            }
            catch (Exception e)
            {
                // Exceptions from any step are only written to the console; the user gets no
                // message box.
                Console.WriteLine(e);
            }
        }

        private bool CanLockSharedShipData()
        {
            var currWs = workspaceService.CurrentWorkspace as PluginWorkspace;
            // Both the workspace's shared-data mode and its own lock check must pass.
            return currWs.UseSharedShipDataAndLibraries && currWs.CanLockSharedShipData();
        }


        public void UnlockSharedShipData(object commandParameter)
        {
            try
            {
                // The workspace performs the unlock and returns the affected items. The
                // MultiUserMessage is published only when at least one item was affected.
                var affectedItems = (workspaceService.CurrentWorkspace as PluginWorkspace).UnlockSharedShipData();
                if (affectedItems.Any())
                {
                    EventAggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.UnlockingLocal, ItemGroup = affectedItems });
                }
            }
            catch (Exception e)
            {
                // Failures are logged with the exception text appended to the message.
                LogService.Error("Could not unlock shared ship data. " + e.Message, e);
            }
        }

        private bool CanUnlockSharedShipData(object commandParameter)
        {
            string unusableReason;
            
            // Allowed when the workspace says unlocking is possible.
            if ((workspaceService.CurrentWorkspace as PluginWorkspace).CanUnlockSharedShipData(out unusableReason))
            {
                return true;
            }
            // if it is locked, we add support to unlock it.
            if (unusableReason.Contains("is locked by"))
            {
                return true;
            }
            return false;
        }

        public void Command_LockSharedShipData(object sender, ExecutedRoutedEventArgs e)
        {
            LockSharedShipData();
        }
        private void Command_CanLockSharedShipData(object sender, CanExecuteRoutedEventArgs e)
        {
            // The event is marked handled in both branches, so this binding always decides the
            // state of the lock command.
            if (CanLockSharedShipData())
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        public void Command_UnlockSharedShipData(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed parameter is passed through, though the unlock itself works on the
            // current workspace only.
            UnlockSharedShipData(e.Parameter);
        }
        private void Command_CanUnlockCurrentWorkspaceItem(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always handled, with CanExecute taken from the same predicate the RelayCommand uses.
            if (CanUnlockSharedShipData(e.Parameter))
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        public void Command_RefreshSharedShipData(object sender, ExecutedRoutedEventArgs e)
        {
            RefreshSharedShipData();
        }

        /// <summary>
        /// Reloads every item in the "ShipData" group from storage and announces the reload twice:
        /// as a ShipData workspace change for views and as a Refreshing multi-user message carrying
        /// the reloaded items.
        /// </summary>
        public void RefreshSharedShipData()
        {
            const string shipDataCategory = "ShipData";
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
            var affectedItems = ws.ReloadGroup(shipDataCategory);
            // The aggregator is resolved again here; it is the same container service that the
            // EventAggregator field holds.
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws, EnumWorkspaceChangedItem.ShipData, ChangeIncidents.None));
            EventAggregator.Publish(new MultiUserMessage { Action = EnumMultiUserAction.Refreshing, ItemGroup = affectedItems });
        }

        private void Command_CanRefreshSharedShipData(object sender, CanExecuteRoutedEventArgs e)
        {
            // Handled in both branches, so only outdated shared data enables refresh.
            if (CanRefreshSharedShipData())
            {
                e.CanExecute = true;
                e.Handled = true;
            }
            else
            {
                e.CanExecute = false;
                e.Handled = true;
            }
        }

        public bool CanRefreshSharedShipData()
        {
            // The current workspace is cast without a null check, so this predicate is meant to be
            // queried only while a PluginWorkspace is current.
            return (workspaceService.CurrentWorkspace as PluginWorkspace).IsSharedDataOutdated();
        }
        #endregion

        #region commonMethods & variables


        void OpenCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Open is always enabled; the handler chooses between the dialog and a direct path.
            e.CanExecute = true;
            e.Handled = true;
        }

        void OpenCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            string parameter = e.Parameter as string;
            // A blank or non-string parameter opens the file dialog. A non-blank string is treated
            // as the path of a workspace file and opened directly with no completion callback.
            if (String.IsNullOrWhiteSpace(parameter))
            {
                ProjectOpen();
            }
            else
            {
                ProjectOpen(parameter, null);
            }
            e.Handled = true;
        }
        #endregion



        #region messageReceived
        void SaveCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        void SaveCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a parameter that is not a non-blank string triggers the plain save, and only
            // that case marks the event handled.
            if (string.IsNullOrWhiteSpace(e.Parameter as string))
            {
                ProjectSave();
                e.Handled = true;
            }
        }

        void SaveAsCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled when a PluginWorkspace is current and the parameter is a sequence of
            // strings.
            e.CanExecute = CanProjectSaveAs(e.Parameter);
            e.Handled = true;
        }

        void SaveAsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter is parsed by ProjectSaveAs(object) into vessel id, workspace name and
            // shared-data flag.
            ProjectSaveAs(e.Parameter);
            e.Handled = true;
        }
        #endregion messageRecieved
        #region IApplicationMenuService

        /// <summary>
        /// The menu command properties are assigned once in the constructor; the private setters
        /// keep outside code from replacing them.
        /// </summary>
        public DelegateCommand ProjectNewFromVesselCommand
        {
            get;
            private set;
        }
        public DelegateCommand ProjectOpenCommand
        {
            get;
            private set;
        }
        public RelayCommand ProjectSaveAsCommand
        {
            get;
            private set;
        }
        public DelegateCommand ProjectSaveCommand
        {
            get;
            private set;
        }
        public DelegateCommand ProjectExtractCommand
        {
            get;
            private set;
        }
        public DelegateCommand ProjectImportHmxCommand
        {
            get;
            private set;
        }

        public DelegateCommand ProjectArchiveCommand
        {
            get;
            private set;
        }
        public DelegateCommand ProjectArchiveAndSendCommand
        {
            get;
            private set;
        }

        public bool CanSave()
        {
            // Save, close and zip all use the same check: the current workspace must be a
            // PluginWorkspace.
            return HasValidWorkspace();
        }

        public void ProjectClose()
        {
        }

        public void ProjectDelete(object sender, ExecutedRoutedEventArgs e)
        {
            {
                try
                {
                    Console.WriteLine("Project Delete - Application Menu");
                    // Leaving Handled false lets other handlers of the same routed command run
                    // after this one.
                    e.Handled = false; // When false, this handler does not prevent other handlers from executing.
                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to delete.", ex);
                }
            }
        }

        /// <summary>
        /// Points the current workspace at the storage ClientRoot and names its file after
        /// MyFileNameFromRecent. For example "Hull" becomes "Hull.nhx", and RelativePath is
        /// MyFileAddressFromRecent taken relative to that root. Both fields must be set by the
        /// caller first.
        /// </summary>
        public void ProjectNewWorkspace()
        {
            try
            {
                // Get the current MWorkspace
                var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
                if (ws != null && PluginStorageService != null)
                {
                    var dataSetPath = PluginStorageService.ClientRoot;
                    ws.WorkspaceRoot = dataSetPath;
                    var filePath = MyFileAddressFromRecent;
                    ws.FileName = MyFileNameFromRecent + ".nhx";
                    // file is within workspace root, hence set the relative path
                    string relativeFilePath = FileHelper.GetRelativePath(filePath, dataSetPath, true, true);
                    ws.RelativePath = relativeFilePath;
                }

                // Created is published even if the current workspace is not a PluginWorkspace, in
                // which case the message carries null.
                EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Created, ws));

                Console.WriteLine(
                    String.Format("Workspace file \"{0}\" was created and opened successfully.", System.IO.Path.GetFileName(MyFileNameFromRecent)));

                // Only the concrete PluginService exposes Categories. When at least one category
                // exists, the first one is selected through CategoryChanged.
                if (PluginService is GALDALOR.Commons.Plugin.Service.PluginService ps && ps.Categories.Any())
                    EventAggregator.Publish( new CategoryChanged(){CategoryName = ps.Categories.First().Name});
            }
            catch (Exception e)
            {
                LogService.Error("ProjectNewWorkspace: \n", e);
            }
        }

        public void ProjectOpen()
        {
            try
            {
                // Without a storage service no dialog is shown and the call does nothing.
                if (PluginStorageService != null)
                {
                    var containingFolder = PluginStorageService.ClientRoot;

                    // The first filter pattern is "*nhx", so it matches any name ending in nhx.
                    // The second entry allows every file.
                    var fileDialog = new Microsoft.Win32.OpenFileDialog
                    {
                        InitialDirectory = containingFolder,
                        Filter = "Nauticus Hull File (*.nhx)|*nhx|All files (*.*)|*.*"
                    };
                    var result = fileDialog.ShowDialog(Application.Current.MainWindow);
                    // Calls the static overload with no callback; that overload asks to close the
                    // current workspace before loading.
                    if (result == true)
                        ProjectOpen(fileDialog.FileName);
                }
            }
            catch (Exception e)
            {
                LogService.Error("ProjectOpen: \n", e);
            }
        }

        public void ProjectOpenSilent(WorkspaceOpenCompletedCallback callbackWhenComplete = null)
        {
            try
            {
                // The address and the name are combined exactly as stored, for example
                // "C:\W\Vessels\V1\WS" and "WS.nhx". Unlike ProjectNewWorkspace, no extension is
                // appended here, so MyFileNameFromRecent must already include it.
                var filePath = Path.Combine(MyFileAddressFromRecent, MyFileNameFromRecent);
                ProjectOpen(filePath, callbackWhenComplete);
            }
            catch (Exception e)
            {
                LogService.Error("ProjectOpenSilent: \n", e);
            }
        }

        public static void OpenLastUsedProject()
        {
            // Uses the path saved by the last successful open; an empty setting means there is
            // nothing to reopen.
            string filePath = Default.LastUsedProject;
            if (filePath != string.Empty)
            {
                // The existence check uses this menu's own FileHelper. The static ProjectOpen
                // checks again with File.Exists.
                if (GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers.FileHelper.FileExists(filePath))
                {
                    ProjectOpen(filePath);
                }
            }
        }

        /// <summary>
        /// A single static dialog reference shared by workspace opening, OCX import and OCX export.
        /// Each operation replaces it with a new dialog, and UpdateOpenWorkspaceProgress writes
        /// into whichever dialog is current, so one must be assigned before that callback runs.
        /// </summary>
        private static ProgressBarControl _progressDlg;

        /// <summary>
        /// Read-only access to the dialog currently shown, or the last one created.
        /// </summary>
        public static ProgressBarControl ProgressDlg {
            get
            {
                return _progressDlg;
            }
        }

        /// <summary>
        /// Matches the progress callback signature used by workspace opening and by the import and
        /// export options. All seven values are forwarded unchanged to the current dialog.
        /// </summary>
        private static void UpdateOpenWorkspaceProgress(int total, int current, string header2, string messageCurrent, string detailed1, string detailed2, string detailed3)
        {
            _progressDlg.UpdateProgress(total, current, header2, messageCurrent, detailed1, detailed2, detailed3);
        }
        
        public static async void ProjectOpen(string file, WorkspaceOpenCompletedCallback callbackWhenComplete = null)
        {
            try
            {
                // A missing file only resets the cursor and writes to the console; the callback is
                // not invoked in that case.
                if (File.Exists(file))
                {
                    // The concrete service types are needed for Categories, CloseConfirmationGiven
                    // and OpenAsync. If any of the three casts fails, nothing happens and no
                    // callback is made.
                    var p = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService);
                    var s = (ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService);
                    var services = (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService);

                    if (p != null && services != null && s != null)
                    {
                        // The user may refuse to close the current workspace. The callback then
                        // receives false and nothing is loaded.
                        if (!services.CloseConfirmationGiven())
                        {
                            callbackWhenComplete?.Invoke(false);
                            return;
                        }

                        Mouse.OverrideCursor = Cursors.Wait;

                        // A new progress dialog is created for every open. Its four row labels are
                        // filled by the seven values passed to UpdateOpenWorkspaceProgress.
                        _progressDlg = new ProgressBarControl();
                        _progressDlg.ProgressBarData.Header1 = "Opening workspace: " + Path.GetFileName(file);
                        _progressDlg.ProgressBarData.CurrentRowName = "File ";
                        _progressDlg.ProgressBarData.Detailed1RowName = "Progress ";
                        _progressDlg.ProgressBarData.Detailed2RowName = "Size ";
                        _progressDlg.ProgressBarData.Detailed3RowName = "Elapsed time ";
                        _progressDlg.Owner = Application.Current.MainWindow;
                        _progressDlg.Show();

                        // The static method group is cast to the workspace-open progress delegate
                        // that OpenAsync calls while loading.
                        var progressFunc = (WorkspaceOpenProgressUpdate)UpdateOpenWorkspaceProgress;

                        var openedTask = services.OpenAsync(file, progressFunc);
                        // Awaiting hands control back to the dispatcher during loading. The code
                        // after it resumes on the UI thread, where the dialog and settings can be
                        // touched.
                        await openedTask;

                        // No logging when opening and saving recent files.
                        RecentFilesList.CurrentInstance.Add(file);
                        // The recent-files list and the LastUsedProject setting are updated
                        // regardless of the boolean result of OpenAsync, and Save persists the
                        // setting immediately.
                        Default.LastUsedProject = file;
                        Default.Save();
                        var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                        // Clearing undo history prevents undo steps recorded in the previous
                        // workspace from being applied to the new one.
                        undoRedoService?.Clear(); //Important when switching workspaces!

                        // Make sure that the cursor doesn't become a busy state after the load operation!
                        if (p.Categories.Any())
                        {
                            // The override cursor is reset only when categories exist;
                            // SetBusyState is then applied in either case.
                            Mouse.OverrideCursor = null;
                        }
                        MouseCursor.SetBusyState();

                        // Completed is set before Close, so the dialog is marked as finished when
                        // it closes.
                        _progressDlg.Completed = true;
                        _progressDlg.Close();

                        // Result is read from a task that has already been awaited, so this call
                        // does not block.
                        bool workspaceWasOpened = openedTask.Result;

                        callbackWhenComplete?.Invoke(workspaceWasOpened);
                    }
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    Console.WriteLine("File not found: \"" + file + "\".");
                }
            }
            catch (Exception ex)
            {
                // An exception is logged and the cursor reset; the completion callback is not
                // called on this path.
                LogService.Error("ProjectOpen: \n", ex);
                Mouse.OverrideCursor = null;
            }
        }

        public void CloseWorkspace()
        {
            try
            {
                // Nothing is closed unless the user confirms. After a successful close, the
                // "ShipData" category is selected through CategoryChanged.
                if (workspaceService.CloseConfirmationGiven())
                {
                    var closed = workspaceService.Close();
                    if (closed)
                    {
                        EventAggregator.Publish(new CategoryChanged() {CategoryName = "ShipData" });
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }

        }

        public bool CanCloseWorkspace()
        {
            // Close is enabled only while a PluginWorkspace is current.
            return HasValidWorkspace();
        }

        void CanSaveWithArg(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same rule as the Save menu command, and the event is always marked handled.
            e.CanExecute = CanSave();
            e.Handled = true;
        }

        void ProjectSaveWithArg(object sender, ExecutedRoutedEventArgs e)
        {
            //*** NPS Group functions:
            PluginWorkspace pw = PluginWorkspace.CurrentInstance();
            // In NPS mode the static DoUploadNext flag is set to true only when the parameter is
            // exactly "NpsRevision"; any other parameter sets it to false. Outside NPS mode the
            // flag is left as it was.
            if (pw != null && pw.IsNPSMode)
            {
                string npsStatus = e.Parameter as string;
                NpsLauncher.DoUploadNext = npsStatus != null && npsStatus == "NpsRevision";
            }
            
            // A routed Save never forces writing unchanged data; only the archive paths pass true.
            ProjectSave(false); // SaveWithArg
            e.Handled = true;
        }

        public void ProjectSave()
        {
            ProjectSave(false);
        }
        public void ProjectSave(bool forceSaveUnchanged)
        {

            try
            {
                // Clears earlier save messages so that the error logged below belongs to this
                // attempt.
                LogService.ClearMessageCategory("Save");

                PluginWorkspace ws = (workspaceService.CurrentWorkspace as PluginWorkspace);
                if (ws == null)
                {
                    return;
                }

                // Add to open file list
                if (!ws.IsNPSMode)
                {
                    // Outside NPS mode the workspace is added to the recent-files list before
                    // saving, so it is listed even if the save then fails.
                    RecentFilesList.CurrentInstance.Add(workspaceService.CurrentWorkspace.VesselId,
                                                        workspaceService.CurrentWorkspace.FileName);
                }
                MouseCursor.SetBusyState();

                // forceSaveUnchanged is passed through. The archive paths pass true so that the
                // files on disk are current before zipping.
                workspaceService.Save(forceSaveUnchanged);
                Console.WriteLine("Project saved.");
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Save", "Fail to save project: " + ex.Message, ex);
            }
        }

        public async void ProjectNewFromVessel()
        {
            try
            {
                // Checks whether VesselFolderName\VesselID\WorkspaceName\WorkspaceName.nhx already
                // exists in storage, for example Vessels\V1\WS\WS.nhx. The cast requires the
                // concrete storage service; any other implementation throws and the catch logs it.
                if (((GALDALOR.Commons.Plugin.Storage.PluginStorageService)PluginStorageService).ClientAdapter.Exists(new StorageItem { FileName = WorkspaceName + ".nhx", RelativePath = Path.Combine(Default.VesselFolderName, VesselID, WorkspaceName) }))
                {
                    // Note: If we add support for adding .nhx to workspaceName, then search function will have to be adapted. 
                    switch (MessageBox.Show(WorkspaceName + " already exists, do you want to overwrite it?", "Existing Workspace", MessageBoxButton.YesNo, MessageBoxImage.Question))
                    {
                        case MessageBoxResult.Yes:
                            // Yes creates the workspace over the existing one; No leaves
                            // everything unchanged.
                            NewWorkspaceFromVessel(WorkspaceName, VesselID);
                            break;

                        case MessageBoxResult.No:
                            break;
                    }
                }
                else
                {
                    NewWorkspaceFromVessel(WorkspaceName, VesselID);
                }
            }
            catch (Exception ex)
            {
                LogService.Error("ProjectNewFromVessel: " + ex.Message, ex);
            }
        }

        private void ProjectSaveAs(object parameter)
        {
            try
            {
                // A parameter that is not a string sequence, or no current workspace, means
                // nothing happens.
                var param = parameter as IEnumerable<string>;

                var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
                if (param != null && ws != null)
                {
                    LogService.ClearMessageCategory("Save");
                    // Defaults come from the current workspace, and only the values present in the
                    // parameter replace them.
                    string newVesselId = ws.VesselId;
                    string newWorkspaceName = ws.Name;
                    bool useSharedData = ws.UseSharedShipDataAndLibraries;
                    // One element gives the name, two give vessel id and name, and three add a
                    // shared-data flag. For example ["V2", "WS2", "True"] saves as V2/WS2 with
                    // shared data. Zero or more than three elements throw, and the catch logs the
                    // error under "Save".
                    switch (param.Count())
                    {
                        case 1: newWorkspaceName = param.ElementAt(0);
                                break;
                        case 2: newVesselId = param.ElementAt(0);
                                newWorkspaceName = param.ElementAt(1);
                                break;
                        case 3: newVesselId = param.ElementAt(0);
                                newWorkspaceName = param.ElementAt(1);
                                    // important that the convertion is case insensitive!!!
                                useSharedData = param.ElementAt(2).StartsWith("true", StringComparison.CurrentCultureIgnoreCase);
                                break;
                        default: throw new Exception("Invalid parameters for SaveAs");
                    }
                    ProjectSaveAs(newVesselId, newWorkspaceName, useSharedData);
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("Save", ex, true);
            }
        }

        private bool CanProjectSaveAs(object parameter)
        {
            // The parameter type is part of the rule, so Save As is disabled when it is invoked
            // without a string sequence.
            return HasValidWorkspace() && (parameter is IEnumerable<string>);
        }
        public void ProjectSaveAs(string newVesselId, string newWorkspaceName, bool useSharedData = false)
        {
            var ws = workspaceService.CurrentWorkspace as PluginWorkspace;
            if (ws != null && PluginStorageService != null)
            {
                // The fields, recent list, title and events are only updated when SaveAs reports
                // success.
                if (ws.SaveAs(newVesselId, newWorkspaceName, useSharedData))
                {
                    // VesselID and WorkspaceName now describe the saved copy, so later calls that
                    // read these fields use the new names.
                    VesselID = newVesselId;
                    WorkspaceName = newWorkspaceName;

                    var containingFolder = PluginStorageService.ClientRoot;
                    // Builds ClientRoot\VesselsDirectoryName\VesselID\WorkspaceName and takes it
                    // relative to ClientRoot; the recent-files entry uses the last path segment of
                    // that relative path.
                    var savePath = FileHelper.GetRelativePath(Path.Combine(Path.Combine(containingFolder, Path.Combine(WorkspaceService.VesselsDirectoryName, VesselID)), WorkspaceName),containingFolder,true,true);
                    RecentFilesList.CurrentInstance.Add(VesselID, Path.GetFileName(savePath));

                    // When the main window is not a RibbonWindow, or no vessel id is known, the
                    // method stops here without updating the title or publishing events.
                    if (Application.Current.MainWindow is not RibbonWindow window)
                        return;

                    if (VesselID == null)
                        return;

                    // The window title becomes "vessel: workspace", for example "V1: WS2".
                    window.DocumentName = VesselID + ": " + WorkspaceName;
                    Console.WriteLine("Workspace file \"" + ws.FileName + "\" was successfully saved.");

                    // Events are only published when the concrete PluginService has at least one
                    // category. They go out in the order: category selection, switched workspace,
                    // then saved.
                    if (PluginService is GALDALOR.Commons.Plugin.Service.PluginService pluginService)
                    {
                        if (pluginService.Categories.Any()) //It's not possible to select empty category to activate
                        {
                            EventAggregator.Publish(new CategoryChanged() {CategoryName = pluginService.Categories.First().Name }); //Publish forces workspace tab refresh - Its required to publish 
                            EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws));
                            EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.Saved, ws)); //Publish forces workspace title refresh
                        }
                    }
                }
            }
        }

        private void SetVesselIdInShipData(PluginWorkspace workspace, string vesselID)
        {
            // Only the first ShipData child is updated; without one the method does nothing.
            var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            if (shipData != null)
            {
                // The vessel id is written into the underlying ship data, which is then reassigned
                // to the identification data.
                shipData.CsisShipData.CVessel.mShipID = vesselID;
                shipData.IdentificationData.CsisShipData = shipData.CsisShipData;
            }
        }

        public void ProjectZipAndSend()
        {
            var tempFolder = String.Empty;
            try
            {
                // The journal file is unlocked before the save dialog is shown.
                if (workspaceService.CurrentWorkspace != null)
                {
                    (workspaceService.CurrentWorkspace as PluginWorkspace).UnlockJournalFile();
                    var containingFolder = PluginStorageService.ClientRoot;
                    var savePath = workspaceService.CurrentWorkspace.RelativePath;
                    var defaultZipPath = Path.Combine(containingFolder, WorkspaceService.VesselsDirectoryName);
                    var vesselId = workspaceService.CurrentWorkspace.VesselId;
                    // thePath is the workspace folder: the client root combined with the
                    // workspace's relative path.
                    string thePath = Path.Combine(containingFolder, savePath);
                    // The suggested name is vessel id, a dot, then the workspace file name without
                    // ".nhx", for example "V1.WS". ExtractZipToDirectoryWithDialogue later splits
                    // a zip name on dots and takes the first part as the vessel id.
                    var saveFileDialog = new Microsoft.Win32.SaveFileDialog()
                    {
                        OverwritePrompt = true, //This will ask if the file already exists
                        DefaultExt = ".zip",
                        FileName = vesselId + '.' + workspaceService.CurrentWorkspace.FileName.Replace(".nhx", ""),
                        Filter = "Compressed Folder (.zip)|*.zip",
                        InitialDirectory = defaultZipPath,
                        Title = "Archive",
                    };

                    if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        MouseCursor.SetBusyState();

                        // The forced save writes even unchanged data, so the folder being zipped
                        // matches the workspace in memory.
                        ProjectSave(true); //Calls save() with forced save

                        // Some os machines have issues packaging files De-nested - They have too long paths. Move the workspace near the root dir when packaging if that is the case. 
                        if ((workspaceService.CurrentWorkspace as PluginWorkspace)?.UseSharedShipDataAndLibraries ?? false)
                        {
                            // With shared data, a temporary private copy is zipped instead of the
                            // workspace folder, so the archive contains its own ship data and
                            // compartment data; see MakeUnsharedWorkspace.
                            tempFolder = MakeUnsharedWorkspace(thePath);
                            ZipHelper.SaveZipForEmail(tempFolder, saveFileDialog.FileName, CompressionLevel.Fastest, true);
                        }
                        else
                        {
                            ZipHelper.SaveZipForEmail(thePath, saveFileDialog.FileName, CompressionLevel.Fastest, true);
                        }

                        // A mail draft is only prepared when the zip file was actually written.
                        if (File.Exists(saveFileDialog.FileName))
                        {
                            // Create an e-mail message with the archive attached and open it in the default mail program
                            var email1 = UserPrincipal.Current.EmailAddress;
                            var mail = new MailMessage();
                            // The sender is the current domain user's e-mail address. If that
                            // address is empty, constructing MailAddress throws and the catch
                            // shows an error.
                            mail.From = new MailAddress(email1);
                            mail.Subject = "Attached Nauticus Hull workspace";
                            mail.IsBodyHtml = false;
                            mail.Body = "";
                            mail.Attachments.Add(new Attachment(saveFileDialog.FileName));

                            // A fixed name in the temp folder is reused, so any earlier draft is
                            // deleted before the new one is written.
                            var filepath = Path.Combine(Path.GetTempPath(), "NH_TempMessage.eml");
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                            var outputFilepath = filepath;
                            MailUtility.Save(mail,outputFilepath,true);
                            // Opening the .eml file through the shell with the "open" verb hands
                            // the draft to the program associated with that file type.
                            var p = new Process();
                            p.StartInfo.FileName = outputFilepath;
                            p.StartInfo.UseShellExecute = true;
                            p.StartInfo.Verb = "open";
                            p.Start();
                            Console.WriteLine("Workspace was compressed successfully");
                        }
                        else
                        {
                            Console.WriteLine("Error compressing workspace, is your worskpace valid?");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("Error compressing workspace, is your worskpace valid?");
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                // The user sees the exception message; the cursor is reset in the finally block.
                MessageBox.Show("Error compressing workspace.\n" + ex.Message, "Zip&Send", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // reset cursor
                Mouse.OverrideCursor = null;
            }

            //Clean up
            if (!string.IsNullOrWhiteSpace(tempFolder))
            {
                // Cleanup runs after the try/catch on both success and failure, because every
                // exception is caught above. A failed delete is only logged.
                try
                {
                    Directory.Delete(tempFolder, true);
                }
                catch (Exception ex)
                {
                    LogService.Error("Unable to delete temproary folder " + tempFolder, ex);
                }
            }
        }

        public void ProjectZip()
        {
            var tempFolder = String.Empty;
            try
            {
                // The null-conditional guards against a missing workspace service as well as a
                // missing workspace.
                if (workspaceService?.CurrentWorkspace != null)
                {
                    var containingFolder = PluginStorageService.ClientRoot;
                    var savePath = workspaceService.CurrentWorkspace.RelativePath;
                    // Here the initial dialog folder uses the VesselFolderName setting directly,
                    // where Zip and Send uses WorkspaceService.VesselsDirectoryName.
                    var defaultZipPath = Path.Combine(containingFolder, Default.VesselFolderName);
                    var vesselId = workspaceService.CurrentWorkspace.VesselId;
                    string thePath = Path.Combine(containingFolder, savePath);
                    // Uses the same "vessel.workspace" naming as Zip and Send, so
                    // ExtractZipToDirectoryWithDialogue can recover the vessel id from the archive
                    // name.
                    var saveFileDialog = new Microsoft.Win32.SaveFileDialog()
                    {
                        OverwritePrompt = true, //This will ask if the file already exists
                        DefaultExt = ".zip",
                        FileName = vesselId + '.' + workspaceService.CurrentWorkspace.FileName.Replace(".nhx", ""),
                        Filter = "Compressed Folder |*.zip",
                        InitialDirectory = defaultZipPath,
                        Title = "Archive",
                    };

                    if (saveFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        MouseCursor.SetBusyState();

                        // Saves with force before the journal file is unlocked and the folder
                        // zipped.
                        ProjectSave(true); //Calls save() with forced save

                        (workspaceService.CurrentWorkspace as PluginWorkspace).UnlockJournalFile();

                        // Some os machines have issues packaging files De-nested - They have too long paths. Move the workspace near the root dir when packaging if that is the case. 
                        if ((workspaceService.CurrentWorkspace as PluginWorkspace)?.UseSharedShipDataAndLibraries ?? false)
                        {
                            // Shared workspaces are zipped from a temporary private copy, which is
                            // deleted after the try/catch.
                            tempFolder = MakeUnsharedWorkspace(thePath);
                            ZipHelper.SaveZipForArchive(tempFolder, saveFileDialog.FileName, CompressionLevel.Fastest);
                        }
                        else
                        {
                            ZipHelper.SaveZipForArchive(thePath, saveFileDialog.FileName, CompressionLevel.Fastest);
                        }

                        // Index 0 is "Yes"; only then is Explorer opened with the archive
                        // selected.
                        if (MessageBoxExt.Show(Application.Current.MainWindow, "Workspace was compressed successfully.\nDo you want to show the file in Explorer?", "Success",
                                              new[]
                                                  {
                                                      "Yes",
                                                      "No",
                                                  },
                                              MessageBoxImage.Question, 0) == 0)
                        {
                            String shortFile = saveFileDialog.FileName.Replace(saveFileDialog.SafeFileName, "");
                            var argument = "/select,\"" + saveFileDialog.FileName + "\"";

                            Process.Start("explorer.exe", argument);
                        }
                    }
                }
                else
                {
                    Console.WriteLine("No current workspace.");
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                // The user sees the exception message, and any temporary folder is still deleted
                // below.
                MessageBox.Show("Error compressing workspace.\n" + ex.Message, "Save as zip", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            // Clean up
            if (!string.IsNullOrWhiteSpace(tempFolder))
            {
                try
                {
                    // Recursively removes the temporary copy; a failure is logged with the folder
                    // path so the user can remove it by hand.
                    Directory.Delete(tempFolder, true);
                }
                catch (Exception ex)
                {
                    LogService.Error("Note: Program was unable to automatically delete a temporary folder. User can safely delete this folder: " + tempFolder, ex);
                } 
            }
        }

        /// <summary>
        /// Creates a copy of the workspace with shared data and modifies it to have private data. Private folder ShipData and CompAndLoads are deleted
        /// at startPath during this process.
        /// </summary>
        /// <param name="startPath"></param>
        /// <returns></returns>
        private string MakeUnsharedWorkspace(string startPath)
        {
            // Since private data is kept in the folder above the workspace folder, this is different than a shared workspace. 
            var dirWs = new DirectoryInfo(startPath);
            // The temporary folder is created next to the workspace folder, inside the vessel
            // folder, as "tmpZip" plus a new GUID. For WS in C:\W\Vessels\V1 it lands in
            // C:\W\Vessels\V1, so concurrent runs never collide.
            var dirTemp = dirWs.Parent.CreateSubdirectory("tmpZip" + Guid.NewGuid());
            try
            {
                // Actual copying of data
                ZipHelper.CopyFolder(startPath,dirTemp.FullName);

                // The workspace folder is copied first. ShipData and CompAndLoads are then copied
                // from the vessel folder, where shared data is kept, into the copy, and each
                // target subfolder is created if the workspace copy lacks it.
                if (dirTemp.GetDirectories("ShipData").Length == 0)
                {
                    dirTemp.CreateSubdirectory("ShipData");
                }
                ZipHelper.CopyFolder(Path.Combine(dirWs.Parent.FullName, "ShipData"),
                                        Path.Combine(dirTemp.FullName, "ShipData"));

                if (dirTemp.GetDirectories("CompAndLoads").Length == 0)
                {
                    dirTemp.CreateSubdirectory("CompAndLoads");
                }
                ZipHelper.CopyFolder(Path.Combine(dirWs.Parent.FullName, "CompAndLoads"),
                                     Path.Combine(dirTemp.FullName, "CompAndLoads"));
                // Editing of workspace file section
                SetAttributesNormal(dirTemp);

                // Edit workspace file
                var nhxFile = Path.Combine(dirTemp.FullName, dirWs.Name +".nhx");
                // The workspace file must be named after the workspace folder, for example
                // WS\WS.nhx; otherwise FileNotFoundException is thrown.
                if (!File.Exists(nhxFile))
                {
                    throw new FileNotFoundException("Could not find workspace file "+ dirWs.Name +".nhx");
                }
                // The copied workspace file is rewritten so that it no longer refers to shared
                // data and uses the folders copied in above.
                EditWorkspaceFileToAbandonSharedData(nhxFile);
            }
            catch
            {
                // On any failure the partial copy is deleted and the exception rethrown, so
                // callers only ever receive a complete folder.
                dirTemp.Delete(true);
                throw;
            }
            return dirTemp.FullName;
        }

        /// <summary>
        /// Depth-first: all subfolders are processed before the files at each level. Every file's
        /// attributes, including read-only, are reset to Normal; folder attributes are not touched.
        /// </summary>
        private void SetAttributesNormal(DirectoryInfo dir)
        {
            foreach (var subDir in dir.GetDirectories())
            {
                SetAttributesNormal(subDir);
            }

            foreach (var file in dir.GetFiles())
            {
                file.Attributes = FileAttributes.Normal;
            }
        }

        private void EditWorkspaceFileToAbandonSharedData(string nhxFile)
        {
            // FileShare.None keeps other handles off the file while it is read and rewritten in
            // place.
            using (var stream = File.Open(nhxFile,
                                          FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var wsSerializer = new System.Xml.Serialization.XmlSerializer(typeof(WorkspaceXml));
                var workspaceXml = (WorkspaceXml)wsSerializer.Deserialize(stream);

                // The workspace XML model is edited in memory to drop its shared-data settings.
                PluginWorkspace.AbandonSharedData(workspaceXml);
                // Rewinding and truncating before serializing is needed: without SetLength(0), a
                // shorter new XML would leave trailing bytes of the old content in the file.
                stream.Seek(0, SeekOrigin.Begin);
                stream.SetLength(0);
                wsSerializer.Serialize(stream,workspaceXml);
            }
        }

        public void ProjectUnZip()
        {
            try
            {
                if (PluginStorageService != null)
                {
                    var containingFolder = PluginStorageService.ClientRoot;
                    // The first filter pattern is "*zip", so it matches any name ending in zip.
                    // The dialog starts in the vessel folder.
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog()
                                             {
                                                 InitialDirectory = Path.Combine(containingFolder,Default.VesselFolderName),
                                                 Filter = "Compressed Folders (*.zip)|*zip|All files (*.*)|*.*",
                                             };
                    if (openFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        // Extraction, the target folder prompt and opening the result all happen
                        // in the static ProjectOpenFromUnZip.
                        ProjectOpenFromUnZip(openFileDialog.FileName);
                    }
                }
                else
                {
                    Console.WriteLine("Plugin storage service is currently not available");
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                // The user sees the exception message in a titled message box.
                MessageBox.Show(ex.Message, "Unzip and open");
            }
        }

        /// <summary>
        /// Requires the concrete workspace service. When the user cancels the folder dialog, the
        /// extractor returns an empty string, and ProjectOpen then finds no such file and only
        /// writes to the console.
        /// </summary>
        public static void ProjectOpenFromUnZip(String zipfile)
        {
            var service = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>() as WorkspaceService;
            if (service == null)
            {
                throw new Exception("Workspace services are currently not available.");
            }
            MouseCursor.SetBusyState();
            ProjectOpen(ExtractZipToDirectoryWithDialogue(zipfile));
        }

        /// <summary>
        /// Extracts the passed zip file to the vessel folder. If the workspace file in the zip file has another name
        /// than the chosen workspace name, it is renamed and the renamed file will be returned when this function terminates. 
        /// The reason for this is the importance of opening the correct workspace (if the workspace file may be confused 
        /// by a user for a different one). 
        /// </summary>
        /// <param name="zipfile"></param>
        /// <returns>Full path for the nhx file to open</returns>
        private static String ExtractZipToDirectoryWithDialogue(String zipfile)
        {
            // The concrete storage service is needed for ClientRoot; without it extraction throws
            // before the archive is opened.
            var ps = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            if (ps == null)
                throw new Exception("Plugin storage service is currently not available.");

            var fileOpen = string.Empty;
            // The archive stays open until the using block ends, so ExtractToDirectory below reads
            // from the same handle.
            using (var archive = ZipFile.OpenRead(zipfile))
            {
                // Only entries whose name ends with ".nhx" (case-sensitive) count as workspace
                // files.
                List<ZipArchiveEntry> entries =
                    (from entry in archive.Entries
                     where entry.Name.EndsWith(".nhx")
                     select entry).ToList();
                
                // Fix possiblity of multiple different nhx files in a zip file.
                // Pick the one with the newest creation date.
                if (entries == null || entries.Count <= 0)
                    throw new Exception("The zip file did not contain neccesary nhx file.");
                // Sorts newest first by last write time, so entries[0] is the most recently
                // written workspace file.
                entries.Sort(delegate(ZipArchiveEntry entry1, ZipArchiveEntry entry2)
                {
                    if (entry1.LastWriteTime > entry2.LastWriteTime)
                        return -1;
                    return 1;
                });
                var documentationEntry = entries[0];

                if (documentationEntry == null)
                    throw new Exception("The zip file did not contain neccesary nhx file.");
                // An entry path containing a backslash is rejected; the message tells the user to
                // unzip manually.
                if (documentationEntry.FullName.Contains("\\"))
                {
                    // This will give problems when opening agains because of the "\" in the file name. 
                    throw new Exception("The zip file is made by an old program version. It's no longer supported. Please unzip manually if needed.");
                }
                var wsName = Path.GetFileNameWithoutExtension(documentationEntry.Name);
                // The zip name without extension is split on dots and backslashes, and the first
                // part is the suggested vessel id. For example "V1.WS.zip" gives "V1". Split
                // always returns at least one element.
                var partsOfZipFileName = Path.GetFileNameWithoutExtension(zipfile).Split('.', '\\'); //Pick out the vessel id in case zip contains output for different vessel
                var vesselId = "";
                if (partsOfZipFileName.Length > 0)
                {
                    vesselId = partsOfZipFileName[0];
                }
                
                var containingFolder = ps.ClientRoot;
                // The dialog is prefilled with the vessel id from the zip name and the workspace
                // name from the nhx entry. The user may change both.
                var saveDialogue = new DirectoryWindow()
                                       {
                                           SelectedVessel = vesselId,
                                           WorkspaceName = wsName,
                                           VesselRoot = Path.Combine(containingFolder, Default.VesselFolderName),
                                           Owner = Application.Current.MainWindow
                                       };
                
                if (saveDialogue.ShowDialog() == true)
                {
                    // Both values are trimmed and must not be blank, or extraction stops with an
                    // exception.
                    var vesselId2 = saveDialogue.SelectedVessel.Trim();
                    var wsName2 = saveDialogue.WorkspaceName.Trim();
                    if (string.IsNullOrWhiteSpace(vesselId2))
                        throw new Exception("VesselId not defined");
                    if (string.IsNullOrWhiteSpace(wsName2))
                        throw new Exception("Workspace name not defined");

                    var fullVesselDir = Path.Combine(Path.Combine(containingFolder, Default.VesselFolderName), vesselId2);
                    // An existing target folder is deleted recursively first. ExtractToDirectory
                    // throws when a file already exists, and stale files would otherwise mix with
                    // the archive's contents.
                    if (Directory.Exists(Path.Combine(fullVesselDir, wsName2)))
                    {
                        Directory.Delete(Path.Combine(fullVesselDir, wsName2), true);
                    }
                    var upZipToDirectory = Path.Combine(fullVesselDir, wsName2);
                    archive.ExtractToDirectory(upZipToDirectory);
                    // Runs the zip helper's post-processing on the extracted folder.
                    ZipHelper.JsFileRenameBack(upZipToDirectory);
                    // The file to open is always named after the chosen workspace name, inside the
                    // new folder.
                    fileOpen = Path.Combine(upZipToDirectory, wsName2 + ".nhx");

                    Console.WriteLine("Zip file extracted.");
                    
                    // When the user renamed the workspace, the extracted file with the old name is
                    // moved to the new name. For example WS2\WS.nhx becomes WS2\WS2.nhx.
                    if (wsName2 != wsName)
                    {
                        var oldWsfile = Path.Combine(upZipToDirectory, wsName + ".nhx");
                        if (File.Exists(oldWsfile))
                        {
                            // No need to delete the old one
                            File.Move(oldWsfile, fileOpen);
                        }
                    }
                    // After extraction and any rename, the expected nhx file must exist at the top
                    // of the folder; otherwise an exception reports it missing.
                    if (!File.Exists(fileOpen))
                    {
                        throw new Exception("Workspace file (.nhx) is missing from imported zip file.");
                    }
                }
                else
                {
                    // On cancel, fileOpen stays empty and is returned as is.
                    Console.WriteLine("Extracting was canceled");
                }
            }
            return fileOpen;
        }

        /// <summary>
        /// Returns path unchanged when no such directory exists. Otherwise it tries "name_1",
        /// "name_2" and so on in the same parent folder, for example C:\V\WS, then C:\V\WS_1,
        /// recursing once per existing candidate.
        /// </summary>
        private static string UniqueFileName(string path, int count = 0)
        {
            //No further increase needed if directory doesn't exist
            if (count == 0)
            {
                if (!Directory.Exists(path)) return path;
            }
            else
            {
                //Take of filename without extension add count and attach back filename and extension. 
                string tempPath = string.Format("{0}\\{1}_{2}",
                   System.IO.Path.GetDirectoryName(path),
                   System.IO.Path.GetFileNameWithoutExtension(path),
                   count);

                if (!Directory.Exists(tempPath)) return tempPath;
            }

            count++;
            return UniqueFileName(path, count);  // recursive - not too many expected for the moment. 
        }

        private void NewWorkspaceFromVessel(string workspaceName, string vesselId) 
        {
            try
            {
                // The current workspace is remembered so that a create that silently did nothing
                // can be detected afterwards.
                var currentWs = workspaceService.CurrentWorkspace;
                if (!workspaceService.CloseConfirmationGiven())
                {
                    return;
                }
                workspaceService.Create(workspaceName, vesselId);

                // If the current workspace still has the previous file name after Create, the
                // creation is treated as cancelled.
                if (currentWs != null && workspaceService.CurrentWorkspace.FileName == currentWs.FileName)
                {
                    Console.WriteLine("New workspace operation was canceled, new workspace was not created");
                    return;
                }

                Console.WriteLine("Workspace \"" + workspaceName + "\" was created.");

                // Selects the first plugin category so the UI shows a category of the new
                // workspace.
                if (PluginService is GALDALOR.Commons.Plugin.Service.PluginService ps && ps.Categories.Any())
                {
                    EventAggregator.Publish(new CategoryChanged() { CategoryName = ps.Categories.First().Name});
                }
            }
            catch (Exception e)
            {
                LogService.Error("Fail to make new workspace.", e);
            }
        }

        private bool HasValidWorkspace()
        {
            // A current workspace of any other type, or none at all, counts as invalid.
            return workspaceService.CurrentWorkspace is PluginWorkspace;
        }

        public void ProjectDeleteSilent()
        {
            try
            {
                // Deletes the folder at MyFileAddressFromRecent, which the caller must have set.
                var filepath = MyFileAddressFromRecent;
                ProjectDelete(Path.Combine(filepath));
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }
        }

        private void ProjectDelete(string path)
        {
            try
            {
                // Read-only is cleared on top-level files before each delete, because
                // FileInfo.Delete refuses read-only files. Subfolders are then removed
                // recursively, and finally the folder itself. Errors are logged, not thrown.
                var directory = new DirectoryInfo(path);
                foreach (var file in directory.GetFiles())
                {
                    if (file.IsReadOnly)
                    {
                        file.IsReadOnly = false;
                    }
                    file.Delete();
                }
                foreach (DirectoryInfo subDir in directory.GetDirectories())
                {
                    subDir.Delete(true);
                }
                directory.Delete(true);
            }
            catch (Exception e)
            {
                LogService.Error(e);
            }
        }
        #endregion
        #region ImportContractConcept

        private void ImportDataCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //Dependend on selected node and current workspace item
            var ws = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            if (ws != null)
            {
                // In shared mode, import stays disabled unless the ship data is checked out to the
                // current user.
                if (ws.UseSharedShipDataAndLibraries)
                {
                    string unusableReason;
                    var sd = ws.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (!ws.IsCheckedOutToCurrentUser(sd, out unusableReason))
                    {
                        e.CanExecute = false;
                        e.Handled = true;
                        return;
                    }
                }
                
                // With a selection and a current item, import is enabled for the ShipData,
                // Libraries and LongitudinalStrength categories.
                if (ws.SelectionContext.Selected != null && ws.CurrentItem != null)
                {
                    if (ws.CurrentItem.Category == "ShipData" || 
                        ws.CurrentItem.Category == "Libraries" ||
                        ws.CurrentItem.Category == "LongitudinalStrength")
                    {
                        e.CanExecute = true;
                    }
                }
                else
                {
                    // Without a selection, the tree node raising the command decides: it is
                    // enabled when the node's HelpContext starts with '1', '2' or '3'.
                    var treeView = e.OriginalSource as TreeViewItem;
                    if (treeView != null)
                    {
                        var browserNode = treeView.DataContext as BrowserNode;
                        if (browserNode != null && !string.IsNullOrWhiteSpace(browserNode.HelpContext))
                        {
                            var first = browserNode.HelpContext[0];
                            if (first == '1' || first == '2' || first == '3')
                                e.CanExecute = true;
                        }
                    }
                }
            }
            // The event is always marked handled once this point is reached, so no other binding
            // gets to enable Import Data; cases not matched above leave CanExecute false.
            e.Handled = true;
        }

        private void ImportDataCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter, when it is a non-blank string, becomes the dialog's preset source
            // path.
            ShowImportDataDialogue(e.Parameter);
        }

        private void ShowImportDataDialogue(object parameter)
        {
            PluginWorkspace workspace;
            try
            {
                workspace = (workspaceService.CurrentWorkspace as PluginWorkspace);
                if (workspace == null) return;
            
                // Showdialog
                var vm = ServiceContainer.Current.Resolve<IDialogService>()
                   .ShowDialog<ImportDataViewModel>(viewModel =>
                   {
                       viewModel.Vessel = workspace.VesselId;
                       viewModel.WorkspaceName = Path.GetFileNameWithoutExtension(workspace.FileName);
                       viewModel.WorkingFolder = PluginStorageService.ClientRoot;
                       // Structure counts as made when the workspace holds any cross-section part
                       // or geometry part.
                       viewModel.IsStructureMade = 
                                       workspace.Children.OfType<ICrossSectionPart>().Any() ||
                                       workspace.Children.OfType<IGeometryPart>().Any();
                       // The project browser is found by walking the main window's visual tree.
                       // Its first three root nodes are wrapped as import targets, so the root
                       // model must have at least three children.
                       var control = FindVisualChildren<ProjectBrowserControl>(Application.Current.MainWindow).FirstOrDefault();
                       if (control?.DataContext is ProjectBrowserView pbv)
                       for(int i=0;i<3;i++)
                           viewModel.Children.Add(new ImportDataTreeNodeViewModel(pbv.RootModel.Children[i] as BrowserNode, null, false));

                       if (parameter is string sourcePath)
                       {
                           if (!String.IsNullOrWhiteSpace(sourcePath))
                           {
                               viewModel.SourcePath = sourcePath;
                               viewModel.Title = "Import data from file(s)";
                           }
                       }
                   });

                // Imports run only when the dialog was accepted, and all of them run inside one
                // InitializationScope.
                if (vm.Accepted())
                {
                    using (new InitializationScope(false, false))
                    {
                        // Sections run in a fixed order: ship data, frame table, main structural
                        // positions, then profiles. A blank Key means the section was not offered.
                        // Each section runs only when its CanExecute check passes, and a refusal
                        // is logged at debug level.
                        if (!string.IsNullOrWhiteSpace(vm.ScopeShipData.Key))
                        {
                            LogService.Debug("Importing ship data: " + vm.ScopeShipData.Value);
                            if (vm.ScopeShipData.Value != ImportScope.DoNotImport)
                            {
                                // Ship data and main structural positions are checked with the key
                                // only but executed with the whole key and scope pair, so the
                                // import command receives the chosen ImportScope.
                                var canExec = GlobalCommands.ImportShipData.CanExecute(vm.ScopeShipData.Key, null);
                                if (canExec)
                                {
                                    GlobalCommands.ImportShipData.Execute(vm.ScopeShipData, null);
                                }
                                else
                                    LogService.Debug("CanExecute returned false for importing ship data.");
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(vm.ScopeFrameTable.Key))
                        {
                            // The frame table and profiles have a boolean scope instead of an
                            // ImportScope, and only their key is passed on.
                            if (vm.ScopeFrameTable.Value)
                            {
                                LogService.Debug("Importing frame table: " + vm.ScopeFrameTable.Value);
                                var canExec = GlobalCommands.ImportFrameTable.CanExecute(vm.ScopeFrameTable.Key, null);
                                if (canExec)
                                {
                                    GlobalCommands.ImportFrameTable.Execute(vm.ScopeFrameTable.Key, null);
                                }
                                else
                                    LogService.Debug("CanExecute returned false for importing frame table.");
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(vm.ScopeGirdersAndBulkheads.Key))
                        {
                            LogService.Debug("Importing main structural positions and YZ grid: " + vm.ScopeGirdersAndBulkheads.Value);
                            if (vm.ScopeGirdersAndBulkheads.Value != ImportScope.DoNotImport)
                            {
                                var canExec = GlobalCommands.ImportMainStructPos.CanExecute(vm.ScopeGirdersAndBulkheads.Key, null);
                                if (canExec)
                                {
                                    GlobalCommands.ImportMainStructPos.Execute(vm.ScopeGirdersAndBulkheads, null);
                                }
                                else
                                    LogService.Debug("CanExecute returned false for importing main structural positions and YZ grid.");
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(vm.ScopeProfiles.Key))
                        {
                            if (vm.ScopeProfiles.Value)
                            {
                                LogService.Debug("Importing profiles: " + vm.ScopeProfiles.Value);
                                var canExec = GlobalCommands.ImportProfiles.CanExecute(vm.ScopeProfiles.Key, null);
                                if (canExec)
                                {
                                    GlobalCommands.ImportProfiles.Execute(vm.ScopeProfiles.Key, null);
                                }
                                else
                                    LogService.Debug("CanExecute returned false for importing profiles.");
                            }
                        }
                        //PublishWorkspaceChanged necessary to correctly handle re-import, needed in particular for importing Frame Table.
                        EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, workspace));
                        // When the current item is in LongitudinalStrength, that category is
                        // published again after the workspace change.
                        if (workspace.CurrentItem?.Category == "LongitudinalStrength")
                        {
                            EventAggregator.Publish(new CategoryChanged() { CategoryName = workspace.CurrentItem.Category}); // Need to change back to "ShipData" with this command for the workspace tabs to set the correct title.
                        }
                    }
                }
            }

            catch (Exception e)
            {
                // Any failure in the dialog or the imports is logged with the display flag.
                LogService.Error("Import data dialogue failed.", e, true);
            }
        }
#endregion

        #region ImportOcxDialog
        private static bool ImportOcxCommand_CanExecute()
        {
            var ws = PluginWorkspace.CurrentInstance();
            // Enabled only when a workspace exists, its current item is the global model, and ship
            // data may be changed.
            return ws != null && ws.CurrentItemIsGlobalModel() && IsShipDataOkForOcxImport(ws);
        }

        private static bool IsShipDataOkForOcxImport(PluginWorkspace workspace)
        {
            if (workspace == null)
            {
                return false;
            }

            // Without shared data there is no lock to check.
            if (!workspace.UseSharedShipDataAndLibraries) // If no shared data, always OK
            {
                return true;
            }

            var sd = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            string unusableReason;
            // In shared mode the first ShipData child must be checked out to the current user; the
            // reason text is not used.
            var isOK = workspace.IsCheckedOutToCurrentUser(sd, out unusableReason);
            return isOK;
        }

        private void ImportOcxCommand_Execute(object parameter)
        {
            // Both OCX handlers hand the work to async void dialog methods, so the command returns
            // before the import or export finishes.
            ShowImportOcxDialogue(parameter);
        }

        private async void ShowImportOcxDialogue(object parameter)
        {
            try
            {
                var ws = (workspaceService.CurrentWorkspace as PluginWorkspace);
                if (ws == null)
                {
                    return;
                }

                var vm = ServiceContainer.Current.Resolve<IDialogService>()
                    .ShowDialog<ImportOcxViewModel>(viewModel =>
                    {
                        var control = FindVisualChildren<ProjectBrowserControl>(Application.Current.MainWindow).FirstOrDefault();
                        if (control?.DataContext is ProjectBrowserView pbv)
                        {
                            // Every root node of the project browser is offered to the import
                            // dialog, not just the first three as in Import Data.
                            foreach (var child in pbv?.RootModel.Children)
                            {
                                var br = (child as BrowserNode);
                                viewModel.AddChild(br);
                            }
                        }

                        // A non-blank string parameter only changes the dialog title here; the
                        // source path is chosen inside the dialog.
                        if (parameter is string sourcePath)
                        {
                            if (!String.IsNullOrWhiteSpace(sourcePath))
                            {
                                viewModel.Title = "Import data from file(s)";
                            }
                        }
                    });

                if (vm.Accepted())
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // Replaces the shared static progress dialog. The import options' progress
                    // callback is pointed at the same static update method, so import progress is
                    // written into this dialog.
                    _progressDlg = new ProgressBarControl();
                    _progressDlg.ProgressBarData.Header1 = "Opening OCX file: " + Path.GetFileName(vm.SourcePath);
                    _progressDlg.ProgressBarData.CurrentRowName = "Importing Panels ";
                    _progressDlg.ProgressBarData.Detailed1RowName = "Task ";
                    _progressDlg.ProgressBarData.Detailed2RowName = "Count (Total/Current) ";
                    _progressDlg.ProgressBarData.Detailed3RowName = "Elapsed time ";
                    _progressDlg.Owner = Application.Current.MainWindow;
                    _progressDlg.Show();
                    ImportOptions.ProgressFunc = UpdateOpenWorkspaceProgress;
                    ImportOptions.StartTime = DateTime.Now;
                    
                    // Listeners are told that an import has started before any model data changes.
                    PublishImportModelIsImporting();

                    // Object changed for modelsm so that imported model is added to Workspace
                    var zone = ws.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                    // The frame table checksum is taken before the import, inside an
                    // InitializationScope. With no frame table the checksum stays null.
                    byte[] orgFTChkSum;
                    using (new InitializationScope(false, false))
                    {
                        orgFTChkSum = zone?.CheckSum();
                    }

                    // A diagnostics store is created for the current 3D model and named after the
                    // source file without its extension.
                    var idr = new ImportDiagnosticsResultsProvider();
                    idr.CreateNewImportDiagnosticsStorageFor((ws.Current3DModel as StructuralPart),
                        Path.GetFileNameWithoutExtension(vm.SourcePath));

                    // The import runs on a thread pool task. Errors inside it are logged under the
                    // OCX log category, and the task still completes with true.
                    if (await ImportOcxFileAsync(vm, ws.Current3DModel as StructuralPart))
                    {
                        // Switches the 2D view to scantlings so imported members are shown right
                        // away.
                        SetScantlingsMode(); //So members are visible from start!

                        if (zone != null)
                        {
                            // The warning appears only when the import changed the frame table,
                            // the workspace uses shared data, and the frame table is not checked
                            // out to the current user.
                            if (!zone.CheckSumSame(orgFTChkSum) && ws.UseSharedShipDataAndLibraries &&  // FT modified and should be saved in the PluginWorkspace
                               !ws.IsCheckedOutToCurrentUser(zone)) // ft not locked by us
                            {
                                // CS is used and FT is modified and it is not locked by us.
                                if (Application.Current?.MainWindow != null)
                                {
                                    MessageBox.Show(Application.Current.MainWindow,
                                                    "Shared frame table is modified during import.\nTo save this data please unlock and save workspace.", "Warning",
                                                    MessageBoxButton.OK, MessageBoxImage.Information);
                                }
                            }
                        }

                        var sp = ws.Current3DModel as StructuralPart;
                        if (sp != null)
                        {
                            // Marks the first diagnostics entry of the model as imported before
                            // the views are refreshed.
                            sp.ImportDiagnosticsList?.FirstOrDefault()?.Imported = true;
                            // SwitchedWorkspace with the ImportedModel incident refreshes
                            // navigation and tabs; completion is then announced with the imported
                            // structural part.
                            EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws) { ChangeInfo = ChangeIncidents.ImportedModel }); // Update Navigation and tabs
                            PublishImportModelCompleted(sp);
                        }
                        else
                        {
                            EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.SwitchedWorkspace, ws) {ChangeInfo = ChangeIncidents.ImportedModel}); // Update Navigation and tabs
                        }
                    }
                    else
                    {
                        // Completion is announced with a null part when the import reports false.
                        PublishImportModelCompleted(null);
                    }

                    // The dialog is closed only after all events have been published.
                    MouseCursor.SetBusyState();

                    //Close progress dialogue
                    _progressDlg.Completed = true;
                    _progressDlg.Close();
                }
            }
            catch (Exception ex)
            {
                LogService.Error("Import OCX dialogue failed.", ex);
            }
        }

        private static bool ExportOcxCommand_CanExecute()
        {
            var ws = PluginWorkspace.CurrentInstance();
            // Export uses the same rule as import: global model current and ship data usable.
            return ws != null && ws.CurrentItemIsGlobalModel() && IsShipDataOkForOcxImport(ws);
        }

        private void ExportOcxCommand_Execute(object parameter)
        {
            ShowExportOcxDialogue(parameter);
        }

        private async void ShowExportOcxDialogue(object parameter)
        {
            try
            {
                var ws = (workspaceService.CurrentWorkspace as PluginWorkspace);
                if (ws == null)
                {
                    return;
                }

                var vm = ServiceContainer.Current.Resolve<IDialogService>()
                    .ShowDialog<ExportOcxViewModel>(viewModel =>
                    {
                        // The export dialog is filled with every root node of the project browser.
                        var control = FindVisualChildren<ProjectBrowserControl>(Application.Current.MainWindow).FirstOrDefault();
                        if (control?.DataContext is ProjectBrowserView pbv)
                        {
                            foreach (var child in pbv?.RootModel.Children)
                            {
                                var br = (child as BrowserNode);
                                viewModel.AddChild(br);
                            }
                        }
                    });

                if (vm.Accepted())
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // Replaces the shared static progress dialog, and the export options' progress
                    // callback is pointed at it.
                    _progressDlg = new ProgressBarControl();
                    _progressDlg.ProgressBarData.Header1 = "Exporting to OCX file: " + Path.GetFileName(vm.SourcePath);
                    _progressDlg.ProgressBarData.CurrentRowName = "Exporting Panels ";
                    _progressDlg.ProgressBarData.Detailed1RowName = "Task ";
                    _progressDlg.ProgressBarData.Detailed2RowName = "Count (Total/Current) ";
                    _progressDlg.ProgressBarData.Detailed3RowName = "Elapsed time ";
                    _progressDlg.Owner = Application.Current.MainWindow;
                    _progressDlg.Show();
                    ExportOptions.ProgressFunc = UpdateOpenWorkspaceProgress;
                    ExportOptions.StartTime = DateTime.Now;

                    // The finally block closes the dialog and resets the cursor to an arrow
                    // whatever the outcome of the awaited export.
                    try
                    {
                        await ExportOcxFileAsync(vm, ws);
                    }
                    finally
                    {
                        //Close progress dialogue
                        _progressDlg.Completed = true;
                        _progressDlg.Close();
                        Mouse.OverrideCursor = Cursors.Arrow;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error("Export OCX dialogue failed.", ex);
            }
        }

        private static void SetScantlingsMode()
        {
            try
            {
                // Switches the 2D view to scantlings mode. A failure is logged under the modelling
                // category with both display flags and is not rethrown.
                GlobalCommands.PerformSetViewCase2D(PanelViewModeEnum.Scantlings); //!Set view and case 2D for Scantlings when creating structure! 
            }
            catch (Exception ex)
            {
                LogService.Error(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceModellingCategory, "Failed to set the correct view mode when adding scantlings.", ex, true, true);
            }
        }
        private void PublishImportModelCompleted(StructuralPart structuralPart)
        {
            var ws = (workspaceService.CurrentWorkspace as PluginWorkspace);
            if (ws != null)
            {
                // Re-selects the current item's category so the workspace tabs follow the import,
                // then announces completion with the given part, which is null after a failed
                // import.
                EventAggregator.Publish(new CategoryChanged() { CategoryName = ws.CurrentItem.Category}); // Maybe not needed to publish both WorkspaceChanged and CategoryChanged
            }
            EventAggregator.Publish(new ImportModelCompleted(structuralPart));
        }

        private void PublishImportModelIsImporting()
        {
            // Announces the start of an import to listeners.
            EventAggregator.Publish(new ImportModelIsImporting());
        }

        private static Task<bool> ImportOcxFileAsync(ImportOcxViewModel viewmodel, StructuralPart part)
        {
            // OCX, IGES and 3DM import contracts are all registered, so ImportFile can handle any
            // of these file types through the same call.
            var ocxImportEntry = new ImportOcxEntry();
            var igsImportEntry = new ImportIgesEntry();
            var m3dmImportEntry = new Import3DmEntry();
            var logCategory = ocxImportEntry.LogServiceCategory;
            
            // The log category comes from the OCX entry and is cleared before the task starts, so
            // the log shows only this import's messages.
            LogService.ClearMessageCategory(logCategory);

            var task = Task.Run(() =>
                                    {
                                        try
                                        {
                                            viewmodel.UpdateImportOptions(); //Forced update for import options data - Due to bad stream updates
                                            viewmodel.CloseOCX_DOMDoc();// Close external OCX DB handled by DOMDocument
                                            var ieServices = new ImportExportCommands();
                                            ieServices.AddImportContract(ocxImportEntry);
                                            ieServices.AddImportContract(igsImportEntry);
                                            ieServices.AddImportContract(m3dmImportEntry);
                                            // The file is imported as a global 3D model into the
                                            // given structural part. The view model's flag
                                            // controls registration to scripting and data flow.
                                            ieServices.ImportFile(viewmodel.SourcePath, ImportType.Global3DModel, part, false, viewmodel.BlockRegistrationToScriptingAndDataFlow);
                                            // IsImporting is reset on both the success and the
                                            // error path.
                                            ImportOptions.IsImporting = false;
                                        }
                                        catch (Exception ex)
                                        {
                                            LogService.ErrorMessage(logCategory, "Error importing OCX file", ex);
                                            ImportOptions.IsImporting = false;
                                        }
                                        // The task result is true whether or not the import threw.
                                        return true;
                                    });
            return task;
        }
        private static Task<bool> ExportOcxFileAsync(ExportOcxViewModel viewmodel, PluginWorkspace workspace)
        {
            // Only the OCX export contract is registered.
            var ocxExportEntry = new ExportOcxEntry();
            var logCategory = ocxExportEntry.LogServiceCategory;

            LogService.ClearMessageCategory(logCategory);

            var task = Task.Run(() =>
            {
                try
                {
                    var ieServices = new ImportExportCommands();
                    ieServices.AddExportContract(ocxExportEntry);
                    // Writes the whole workspace to the path chosen in the dialog.
                    ieServices.ExportFile(viewmodel.SourcePath, workspace);
                }
                catch (Exception ex)
                {
                    LogService.ErrorMessage(logCategory, "Error exporting OCX file", ex);
                }
                // The task result is true whether or not the export threw; errors are logged under
                // the OCX category.
                return true;
            });
            return task;
        }

        /// <summary>
        /// Depth-first, pre-order walk of the visual tree that yields matches lazily at every
        /// depth, including children of matches. FirstOrDefault therefore stops at the first match
        /// without visiting the rest. A null root yields nothing.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T) child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        #endregion
        #region StartWorkspace

        /// <summary>
        /// Imports hmx file into FrameTable, GlobalGeometry... etc
        /// Get path to file, ask to import or not. OnSuccess focus gets destroyed
        /// The whole influence of the hmx file is deprecated as this point. 
        /// </summary>
        public void ProjectImportHmx()
        {
            // This might be quite slow!
            try
            {
                // Without a storage service no dialog is shown and only a console message is
                // written.
                if (PluginStorageService != null)
                {
                    // Initial directory information
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog
                    {
                        InitialDirectory = PoseidonRegistry.GetStdDataPath(),
                        Filter = "HMX File (*.hmx)|*hmx|All files (*.*)|*.*"
                    };
                    // The dialog starts in the standard data path from the registry helper; the
                    // "*hmx" filter matches names ending in hmx.
                    var result = openFileDialog.ShowDialog(Application.Current.MainWindow);
                    if (result == true)
                        ProjectOpenFromHmxFile(openFileDialog.FileName);
                }
                else
                {
                    Console.WriteLine("Plugin storage service is currently not available");
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                // The user sees the exception message.
                MessageBox.Show(ex.Message, "Import hmx file");
            }
        }

        /// <summary>
        /// Creates a new workspace and imports the given hmx file into it.
        /// </summary>
        /// <param name="hmxfile"></param>
        public void ProjectOpenFromHmxFile(String hmxfile)
        {
            if (workspaceService == null)
            {
                throw new Exception("Workspace services are currently not available.");
            }
            MouseCursor.SetBusyState();
            var containingFolder = PluginStorageService.ClientRoot;
            #region hmxdialog
            // Both the vessel and the workspace name default to the HMX file's base name, for
            // example "Ship7" for Ship7.hmx. CheckExist is turned off for this dialog.
            var saveDialogue = new DirectoryWindow
                                {
                                    SelectedVessel = Path.GetFileNameWithoutExtension(hmxfile),
                                    WorkspaceName = Path.GetFileNameWithoutExtension(hmxfile),
                                    VesselRoot = Path.Combine(containingFolder, Default.VesselFolderName),
                                    Owner = Application.Current.MainWindow,
                                    CheckExist = false
                                };

            //Starts new workspace with specified name. Imports hmx file into FrameTable, GlobalGeometry and the building block layers. This replaces the old 2005 workspace functionality. 
            if (saveDialogue.ShowDialog() != true) return;
            #endregion


            // These fields must be set before ProjectNewFromVessel, which reads them. That method
            // has no await, so although it is async void it runs to completion before the next
            // line.
            WorkspaceName = saveDialogue.WorkspaceName;
            VesselID = saveDialogue.SelectedVessel;

            ProjectNewFromVessel();

            // The progress dialog's view model gets the HMX path and the new vessel id. The import
            // runs inside that dialog, and only a true result continues.
            var importHmxViewModel = new ImportHmxViewModel { VesselFullName = hmxfile, NewVesselId = VesselID };
            var dlg = new ImportProgress
                          {
                              DataContext = importHmxViewModel,
                              Owner = Application.Current.MainWindow
                          };
            if (dlg.ShowDialog() != true) return;
            // RefreshedViewModel makes listeners rebuild from the new workspace; undo history is
            // then cleared so the import cannot be undone step by step.
            EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.RefreshedViewModel,
                                                         PluginService.Workspace)); // Listened to by WorkspaceTab which is refreshed. Starting a new workspace will fill the tabs.
            PluginService.Workspace.GetUndoRedoService()
                          ?.Clear();

            Console.WriteLine("Import done.");
        }
        #endregion
        #region Workspace
        private void NewWorkspaceCommand_Execute(object parameter)
        {
            // We create an array to take 2 string values (workspace name and vessel id)
            var arrs = parameter as string[];
            // The parameter must be a string array with at least two elements: workspace name
            // first, vessel id second. Extra elements are ignored.
            if (arrs == null || arrs.Length < 2)
            {
                LogService.Error("NewWorkspace command requires a string array with the workspace name and vessel id.");
                return;
            }
            // Organize our string values
            var wsFileName = arrs[0];
            var vesselId = arrs[1];
            // After creation, a workspace with no items has shared data switched off, and a
            // RefreshedViewModel event is published when plugin categories exist.
            NewWorkspace(wsFileName, vesselId);
            // Set Initial TreeView now
            if (workspaceService.CurrentWorkspace != null && !workspaceService.CurrentWorkspace.Items.Any())
            {
                ((PluginWorkspace)workspaceService.CurrentWorkspace).UseSharedShipDataAndLibraries = false;
                var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
                if (pluginService?.Categories.Any() ?? false)
                {
                    ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new WorkspaceChanged(WorkspaceChangeAction.RefreshedViewModel, pluginService.Workspace));
                }
            }
        }

        /// <summary>
        /// Same flow as NewWorkspaceFromVessel, but a create that leaves the old file name in place
        /// throws here, and the catch logs it as an error.
        /// </summary>
        private static void NewWorkspace(string workspaceName, string vesselId)
        {
            try
            {
                var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
                // The previous workspace is captured before the close prompt so its file name can
                // be compared after Create.
                var currentWs = workspaceService.CurrentWorkspace;
                if (!workspaceService.CloseConfirmationGiven())
                {
                    return;
                }
                workspaceService.Create(workspaceName, vesselId);
                if (currentWs != null && workspaceService.CurrentWorkspace.FileName == currentWs.FileName)
                {
                    throw new Exception("New workspace operation was canceled, new workspace was not created");
                }

                Console.WriteLine("Workspace \"" + workspaceName + "\" was created.");

                if (pluginService != null)
                {
                    if (pluginService.Categories.Any())
                    {
                        ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CategoryChanged() {CategoryName = pluginService.Categories.First().Name});
                    }
                }
            }
            catch (Exception e)
            {
                LogService.Error("Fail to make new workspace.", e);
            }
        }
        #endregion
    }
}
