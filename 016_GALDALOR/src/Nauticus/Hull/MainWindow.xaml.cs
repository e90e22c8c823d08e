/*
 * Hosts the application's main ribbon window and routes startup arguments, dropped files and a
 * Ctrl+E shortcut into workspace, storage and messaging services resolved from the shared service
 * container. On load it restores the docking layout, then reads optional application properties to
 * open a project file, select a plugin category and print a warning. Closing is vetoed when the
 * view model refuses, and after closing the docking layout is stored before the view model is told
 * to exit. Dropped files are dispatched by extension; virtual files dragged from shell sources are
 * first copied into the temp folder and then dispatched the same way.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.FrameTable.Plugin.Commands;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IUserControl = GALDALOR.Commons.Plugin.Interfaces.IUserControl;

namespace GALDALOR.Nauticus.Hull
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow, IUserControl
    {
        public MainWindow()
        {
            InitializeComponent();
            // Loaded, Closing and Closed are wired before the shortcut setup, so a failure there
            // cannot leave the window without its lifecycle handlers.
            this.Loaded += new RoutedEventHandler(MainWindowLoaded);
            this.Closing += new CancelEventHandler(MainWindowClosing);
            this.Closed += new EventHandler(MainWindowClosed);

            #region Add shortcut key Ctrl + E to open explorer

            // The routed command exists only for this binding; any exception while registering it
            // is swallowed, so construction continues without the shortcut.
            try
            {
                var commandOpenExplorer = new RoutedCommand();
                commandOpenExplorer.InputGestures.Add(new KeyGesture(Key.E,ModifierKeys.Control));
                this.CommandBindings.Add(new CommandBinding(commandOpenExplorer,OpenWindowsExplorer)); 
            }
            catch(Exception e){}

            #endregion
        }

        #region public events

        /// <summary>
        /// Restores the layout first, then handles three optional startup properties independently.
        /// A property that is absent or not a string turns its step into a no-op, because the
        /// as-cast yields null, File.Exists(null) is false and IsNullOrWhiteSpace(null) is true.
        /// </summary>
        private void MainWindowLoaded(object sender, RoutedEventArgs e)
        {
            mainDockingViewControl.LoadWindowLayout();

            //Open relevant nhx file
            if (Application.Current.Properties.Contains("ArgProjectFile"))
            {
                string projectFile = Application.Current.Properties["ArgProjectFile"] as string;
                if (File.Exists(projectFile))
                {
                    if (ApplicationCommands.Open.CanExecute(projectFile, this))
                    {
                        // Storage roots and the vessels folder name are derived from the project
                        // file's location and set before Open executes, so the open command runs
                        // against them.
                        string localDir = GetLocalDirFromNhx(projectFile, out string vesselFolderName);
                        var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
                        // Each assignment is guarded by an inequality check, so a setter runs only
                        // when the value actually changes.
                        if (WorkspaceService.VesselsDirectoryName != vesselFolderName)
                        {
                            WorkspaceService.VesselsDirectoryName = vesselFolderName;
                        }
                        if (storageService.ClientRoot != localDir)
                        {
                            storageService.ClientRoot = localDir;
                        }
                        // In single-user mode the server root is placed inside the vessel folder,
                        // e.g. C:\root\A\_NHServer. With multi-user enabled, the configured server
                        // root is kept.
                        if (!PluginStorageService.IsMultiUserEnabled)
                        {
                            var serverDir = Path.Combine(localDir, vesselFolderName, "_NHServer");
                            if (storageService.ServerRoot != serverDir)
                            {
                                storageService.ServerRoot = serverDir;
                            }
                        }
                        ApplicationCommands.Open.Execute(projectFile, this);
                    }
                }
            }

            //Navigate to startupCategory
            if (Application.Current.Properties.Contains("ArgStartCategory"))
            {
                string startupCategory = Application.Current.Properties["ArgStartCategory"] as string;
                if (!string.IsNullOrWhiteSpace(startupCategory))
                {
                    // Only the concrete PluginService exposes Categories; any other implementation
                    // skips navigation.
                    if (ServiceContainer.Current.Resolve<IPluginService>() is PluginService pluginService)
                    {
                        var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                        foreach (var category in pluginService.Categories)
                        {
                            // The match ignores case, e.g. "hull" selects a category named "Hull".
                            // The category's own spelling is published, and every matching
                            // category publishes its own message.
                            if (string.Compare(category.Name, startupCategory, true) == 0)
                            {
                                eventAggregator.Publish(new CategoryChanged {CategoryName = category.Name});
                            }
                        }
                    }
                }
            }

            //Show warning in console
            if (Application.Current.Properties.Contains("ArgWarning"))
            {
                string warning = Application.Current.Properties["ArgWarning"] as string;
                if (!string.IsNullOrWhiteSpace(warning))
                {
                    Console.WriteLine("\n" + warning);
                }
            }
        }


        /// <summary>
        /// Treats the file path as a directory and climbs parents. For C:\root\A\B\C\p.nhx,
        /// hullFolder is C:\root\A\B, the out value is "A" and the result is C:\root. A path with
        /// too few folder levels reaches a null Parent and throws NullReferenceException.
        /// </summary>
        private string GetLocalDirFromNhx(string nhxFile, out string vesselFolderName)
        {
            var hsFolder = new DirectoryInfo(nhxFile);
            var hullFolder = hsFolder.Parent.Parent;
            vesselFolderName = hullFolder.Parent.Name;
            return hullFolder.Parent.Parent.FullName;
        }

        /// <summary>
        /// Setting Cancel keeps the window open when the application service refuses to exit. With
        /// a DataContext of another type, closing proceeds.
        /// </summary>
        private void MainWindowClosing(object sender, CancelEventArgs e)
        {
            if (this.DataContext is MainWindowViewModel viewModel)
            {
                if (!viewModel.CanClose())
                {
                    e.Cancel = true;
                }

            }
        }

        /// <summary>
        /// The layout store is awaited before OnClosed, which calls Exit(0) on the application
        /// service, so the layout is written before shutdown begins.
        /// </summary>
        private async void MainWindowClosed(object sender, EventArgs e)
        {
            if (DataContext is MainWindowViewModel viewModel)
            {
                await mainDockingViewControl.StoreWindowLayout();
                viewModel.OnClosed();
            }
        }

        #endregion

        #region Drop handling
        /// <summary>
        /// Only the first dropped file chooses the branch, except for XML, where every dropped XML
        /// file is handled. Extensions are matched as upper-cased suffixes, so "a.nhx" and "A.NHX"
        /// both open as projects. Any exception is logged and shown in a message box.
        /// </summary>
        private void MainWindowOnDrop(object sender, DragEventArgs e)
        {
            try
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
                var pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                var shipDataCommands = new ShipDataCommands();
                var frameTableCommands = new FrameTableCommands(eventAggregator, workspaceService, pluginStorageService);
                var girdersAndBulkheadsCommands = new GirdersAndBulkheadsCommands();
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var files = (string[])(e.Data.GetData(DataFormats.FileDrop));
                    string file = files[0];
                    if (file.ToUpper().EndsWith("NHX"))
                    {
                        ApplicationMenuCommands.ProjectOpen(files[0], null);
                    }
                    else if (file.ToUpper().EndsWith("ZIP"))
                    {
                        ApplicationMenuCommands.ProjectOpenFromUnZip(files[0]);
                    }
                    else if (file.ToUpper().EndsWith("CSPART"))
                    {
                        // With no workspace the error is logged, and the following type check then
                        // skips the paste.
                        if (workspaceService?.CurrentWorkspace== null)
                        {
                            LogService.Error("Workspace not available! Please open or create new workspace." + file, true);
                        }
                        if (workspaceService?.CurrentWorkspace is PluginWorkspace)
                        {
                            // The type is resolved by name through the workspace, and a concept of
                            // that type is created in the current workspace. The file text is
                            // pasted into it, and PasteCompleted runs once the paste finishes.
                            string typeName = "GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart";

                            string input = FileHelper.OpenTextFile(file);

                            var theType = ((PluginWorkspace)workspaceService.CurrentWorkspace).GetTypeFromTypeName(typeName, false);
                            var part = new CrossSectionPart();
                            var concept = workspaceService.CreateConcept(theType, (CompositeConcept)workspaceService.CurrentWorkspace);
                            PasteCompleted callback = new PasteCompleted(this.PasteCompleted);
                            part.PasteFromSource((IWorkspace)workspaceService.CurrentWorkspace as PluginWorkspace, concept, callback, input);
                        }
                    }
                    else if (file.ToUpper().EndsWith("2DLX"))
                    {
                        Open2dlxFile(workspaceService, file);
                    }
                    else if (file.ToUpper().EndsWith("XML"))
                    {
                        // Paths are sorted in descending order. For files from one folder,
                        // shipdata.xml, mainstructuralpos.xml and frametable.xml are therefore
                        // imported in that order.
                        var files2d = files.OrderByDescending(t => t.ToString());
                        foreach (string ss in files2d)
                        {
                            if (ss.ToUpper().EndsWith("XML"))
                            {
                                // A missing service or workspace stops processing of all remaining
                                // files.
                                if (workspaceService == null)
                                {
                                    return;
                                }
                                if (workspaceService.CurrentWorkspace == null)
                                {
                                    return;
                                }
                                // Removes ".XML" and lower-cases the path before the suffix test.
                                // For example, C:\In\Vessel_ShipData.xml becomes
                                // c:\in\vessel_shipdata and matches "shipdata".
                                string tt = ss.ToUpper().Replace(".XML", "");
                                tt = tt.ToLower();
                                if (tt.EndsWith("shipdata"))
                                {
                                    // A ship data import is refused when the workspace already
                                    // holds cross-section or geometry parts. The return also skips
                                    // every later dropped file.
                                    if (((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<ICrossSectionPart>().Any() ||
                                        ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<IGeometryPart>().Any())
                                    {
                                        MessageBox.Show("Import of new shipdata.xml while having a CrossSection or Structure is not supported in first release, import of shipdata will be canceled", "Not supported", MessageBoxButton.OK, MessageBoxImage.Information);
                                        return;
                                    }
                                    shipDataCommands.SilentImportShipDataFromFile(ss);
                                }
                                else if (tt.EndsWith("frametable"))
                                {
                                    frameTableCommands.SilentImportFrameTableFromFile(ss);
                                }
                                else if (tt.EndsWith("mainstructuralpos"))
                                {
                                    girdersAndBulkheadsCommands.SilentImportGirderPosFromFile(ss, GirdersAndBulkheadsContent.All);
                                }
                                // Published after each XML file, including names that matched no
                                // import.
                                eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.AddNew, workspaceService.CurrentWorkspace));
                            }
                        }

                    }
                }
                else if (e.Data.GetDataPresent("FileGroupDescriptor"))
                {
                    // FileGroupDescriptor is the Windows shell format for dragged virtual files
                    // that have no path on disk. The descriptor is disposed once the file has been
                    // extracted.
                    using (var descriptorStream = (Stream)e.Data.GetData("FileGroupDescriptor"))
                    {
                        ExtractInformation(descriptorStream, e.Data);
                    }
                }
            }
            catch (Exception exp)
            {
                LogService.Error(exp, true);
                MessageBox.Show(exp.Message, "Fail to drop file", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shared by real and extracted drops. A missing workspace is logged, and the import runs
        /// only when the current workspace is a PluginWorkspace, with the file's text passed to the
        /// global Import2DLX command.
        /// </summary>
        private static void Open2dlxFile(WorkspaceService workspaceService, string file)
        {
            if (workspaceService?.CurrentWorkspace== null)
            {
                LogService.Error("Workspace not available! Please open or create new workspace." + file, true);
            }
            if (workspaceService?.CurrentWorkspace is PluginWorkspace)
            {
                string input = FileHelper.OpenTextFile(file);
                GlobalCommands.Import2DLX.Execute(input, GlobalCommands.Import2DLXInputElement as IInputElement);
            }
        }


        /// <summary>
        /// Ignores the pasted item and publishes a WorkspaceChanged AddNew message for the current
        /// workspace.
        /// </summary>
        private void PasteCompleted(ICopyPasteable toPaste)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.AddNew, workspaceService.CurrentWorkspace));
        }

        /// <summary>
        /// Reads the first 512 bytes of the descriptor and takes only the first file name, one byte
        /// per character. It writes the FileContents stream to a temp file and then dispatches on
        /// its extension.
        /// </summary>
        private void ExtractInformation(Stream theStream, IDataObject data)
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;

            var tempStream = new byte[512];
            theStream.Read(tempStream, 0, 512);
            var sb = new System.Text.StringBuilder("");

            // the file name starts at byte 76 of the descriptor and is terminated by a null byte
            for (int i = 76; tempStream[i] != 0; i++)
            {
                sb.Append(Convert.ToChar(tempStream[i]));
            }
            theStream.Close();
            // GetFileName drops any folder part of the descriptor name, e.g. "sub\a.zip" becomes
            // a.zip in the temp folder.
            var fileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(sb.ToString()));

            if (data.GetDataPresent("FileContents", false))
            {
                // The whole stream is read from position 0. FileMode.Create overwrites any earlier
                // temp file with the same name.
                var ms = data.GetData("FileContents", true) as MemoryStream;
                byte[] fileBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(fileBytes, 0, (int) ms.Length);
                var fsSaveFile = new FileStream(fileName, FileMode.Create);
                fsSaveFile.Write(fileBytes, 0, fileBytes.Length);
                fsSaveFile.Close();

                var drop = new FileInfo(fileName);
                if (drop.Exists)
                {
                    // A ZIP is deleted after opening, even if the open throws. An extracted 2DLX
                    // is left in the temp folder, and any other type is deleted unused.
                    if (fileName.ToUpper().EndsWith("ZIP"))
                    {
                        try
                        {
                            ApplicationMenuCommands.ProjectOpenFromUnZip(fileName);
                        }
                        finally
                        {
                            drop.Delete();
                        }
                    }
                    else if (fileName.ToUpper().EndsWith("2DLX"))
                    {
                        Open2dlxFile(workspaceService, fileName);
                    }
                    else
                    {
                        drop.Delete();
                    }
                }
                else
                {
                    Console.WriteLine("Error creating temporary files");
                }
            }
            else
            {
                Console.WriteLine("Error finding valid content in folder - is this a compressed folder?");
            }
        }
        #endregion

        #region Open windows explorer
        /// <summary>
        /// Opens the current workspace folder under the client root, falling back to the vessels
        /// folder. Nothing happens when neither folder exists or a service is missing. Errors are
        /// logged instead of shown in a dialog.
        /// </summary>
        private void OpenWindowsExplorer(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
                var pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (workspaceService?.CurrentWorkspace != null && pluginStorageService != null)
                {
                    string rootPath = pluginStorageService.ClientRoot;
                    string relativeCurrentWorkspacePath = workspaceService.CurrentWorkspace.RelativePath;
                    string vesselsPath = Path.Combine(rootPath, WorkspaceService.VesselsDirectoryName);
                    string currentWorkspacePath = Path.Combine(rootPath, relativeCurrentWorkspacePath);
                    if (Directory.Exists(currentWorkspacePath))
                    {
                        System.Diagnostics.Process.Start(currentWorkspacePath);
                    }
                    else if (Directory.Exists(vesselsPath))
                    {
                        System.Diagnostics.Process.Start(vesselsPath);
                    }
                }
            }
            catch (Exception exception)
            {
                LogService.Error("Fail to open Windows Exporer", exception, true, false);
            }
        }


        #endregion

        /// <summary>
        /// The explicit interface member returns the window's own Tag.
        /// </summary>
        object IUserControl.Tag => this.Tag;
    }
}
