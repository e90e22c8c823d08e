/*
 * Runs the ribbon's application menu (backstage): it wires its tabs, file lists and context-menu
 * items to one shared ApplicationMenuViewModel and one ApplicationMenuCommands instance. The
 * constructor makes appView the DataContext, routes Delete to project deletion and subscribes to
 * SettingsVisibleChanged so the options dialog can be opened from elsewhere. When the menu loads,
 * it refreshes vessel and workspace info, loads depot files when multi-user storage is on, and
 * disables file tabs in NPS mode. To open a local workspace, the code puts its folder and file
 * name in appCommands, calls ProjectOpenSilent and clears them again; OpenCompleted later
 * re-enables the menu and closes the backstage. The other handlers fetch depot items with
 * GetLatestItemAsync or start Explorer, editors, help files and links through Process.Start, and
 * log failures through LogService.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Themes;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Properties;
using Microsoft.Win32;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;
using Process = System.Diagnostics.Process;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls
{
    /// <summary>
    /// Interaction logic for ApplicationMenuRibbon.xaml
    /// </summary>    
    public partial class ApplicationMenuRibbon : IUserControl
    {
        /// <summary>
        /// Returns the same instance that the constructor makes the DataContext of
        /// SaveAndSendPresenter, so outside callers and that presenter share one command state.
        /// </summary>
        public ApplicationMenuCommands AppCommands { get { return appCommands; } }

        private readonly String _depotname = String.Empty;
        /// <summary>
        /// Besides its commands, this instance hands the selected file name and folder to
        /// ProjectOpenSilent through MyFileNameFromRecent and MyFileAddressFromRecent; handlers
        /// here set both, use them, then reset them to empty strings.
        /// </summary>
        private readonly ApplicationMenuCommands appCommands = new ApplicationMenuCommands();
        private readonly ApplicationMenuViewModel appView = new ApplicationMenuViewModel();
        private readonly HelpButtonCommands helpCommands = new HelpButtonCommands();
        /// <summary>
        /// Cast with as, so it is null when the plugin service's workspace is some other
        /// IPluginWorkspace implementation.
        /// </summary>
        private readonly PluginWorkspace _workspace;
        /// <summary>
        /// Field initializers run before the constructor body, so the storage service is resolved
        /// before InitializeComponent; the as cast leaves it null if the resolved service is not a
        /// PluginStorageService.
        /// </summary>
        private IPluginStorageService _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;


        public ApplicationMenuRibbon()
        {
            InitializeComponent();

            // The plugin service must be registered before this control is created: a null result
            // makes the next line throw.
            IPluginService pluginService = ServiceContainer.Current.Resolve<IPluginService>();
            _workspace = pluginService.Workspace as PluginWorkspace;

            // The bindings in the XAML, such as VesselFolder, RecentWorkspaces and getFilesInDepot,
            // resolve against appView.
            DataContext = appView;

            // Delete, raised by a key or a command source inside this control, goes to
            // appCommands.ProjectDelete; the binding only applies while routing passes through
            // this control.
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, appCommands.ProjectDelete));

            // This presenter binds against the command object, not against appView like the rest
            // of the menu.
            SaveAndSendPresenter.DataContext = appCommands;
            // Gives the open control a reference back to this ribbon.
            openControl.AppMenuRibbon = this;

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // With no aggregator the subscription is skipped, and OnSettingsVisibleChanged then
            // never runs.
            eventAggregator?.Subscribe<SettingsVisibleChanged>(OnSettingsVisibleChanged);

            // Only the exact, case-sensitive value "True" disables the help tab; "true", another
            // value or a missing key leave it enabled.
            String rulesonly = ConfigurationManager.AppSettings.Get("NauticusRules");
            if (rulesonly != null && rulesonly == "True")
            {
                HelpBackstageTab.IsEnabled = false;
            }


        }

        /// <summary>
        /// All work happens only while appMenu is visible; a Loaded event for a hidden menu does
        /// nothing.
        /// </summary>
        private void MainApplicationMenu_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (appMenu.IsVisible)
            {
                // Vessel and workspace info
                appView.UpdateVesselsAndWorkspaceInfo();

                // Depot files are only loaded in multi-user mode; otherwise the save-revision tab
                // is collapsed, and this method never makes it visible again.
                if (PluginStorageService.IsMultiUserEnabled)
                {
                    appView.GetDepotFiles();
                }
                else
                {
                    SaveRevisionBackstageTab.Visibility = Visibility.Collapsed;
                }

                // Update NPS views
                var workspace = PluginWorkspace.CurrentInstance();

                // In NPS mode the tabs that create, open, import or rename workspaces are
                // disabled, and the NPS save-revision tab is shown; this method only disables them
                // and never re-enables them on a later load.
                if (workspace != null && workspace.IsNPSMode)
                {
                    SaveNpsRevisionBackstageTab.Visibility = Visibility.Visible;
                    newBackstageTab.IsEnabled = false;
                    OpenBackstageTab.IsEnabled = false;
                    RecentFilesTab.IsEnabled = false;
                    SaveAsBackstageTab.IsEnabled = false;
                    ImportExportBackstageTab.IsEnabled = false;
                    var currentView = appMenu.SelectedItem as ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab;
                    var title = currentView?.Header as String;
                    // The check compares the selected tab's Header text with these literal
                    // strings, so renaming or localising a header in the XAML would leave the user
                    // on a disabled tab instead of moving them to Info.
                    if (title != null && (title == "Open" || title == "New" || title == "Recent" || title == "Save As" || title == "Import/Export" || title == "Support"))
                    {
                        appMenu.SelectedItem = InfoBackstageTab;
                    }
                }

            }
        }

        private void appMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Goes through every subkey of the HKLM uninstall key and returns true at the first
        /// DisplayName that equals displayName, ignoring case through ToUpper; for example "My
        /// Tool" matches "MY TOOL", but "My Tool 2" does not. A true x86Platform reads the plain
        /// Uninstall key, and false reads the Wow6432Node key. Any exception is logged and gives
        /// false.
        /// </summary>
        public static bool IsProgramInstalled(string displayName, bool x86Platform)
        {
            try
            {
                String key;
                if (x86Platform)
                    key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                else
                    key = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
                {
                    // A missing uninstall key means nothing can be found, so the answer is false.
                    if (k == null) return false;
                    foreach (String skName in k.GetSubKeyNames())
                    {
                        using (RegistryKey sk = k.OpenSubKey(skName))
                        {
                            // Skips subkeys that can't be opened or have no DisplayName value.
                            if (sk?.GetValue("DisplayName") != null)
                                 if (sk.GetValue("DisplayName").ToString().ToUpper().Equals(displayName.ToUpper()))
                                return true;
                        }

                    }
                }
                return false;
            }
            catch (Exception e)
            {
                LogService.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Open is only allowed with exactly one selected workspace, because OpenLocalWorkspace
        /// takes a single item; zero or several selections disable the button.
        /// </summary>
        private void LstViewFiles_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only allow open button is enabled when there is only one workspace selected

            if (lstViewFiles.SelectedItems.Count == 1)
            {
                BtnOpen.IsEnabled = true;
                BtnOpen.IsHighlighted = true;
            }
            else
            {
                BtnOpen.IsEnabled = false;
            }
        }

        /// <summary>
        /// Only acts when the selection is a GetFilesHelper; any other selected item type makes
        /// this a no-op.
        /// </summary>
        public void cmItemHistory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (lstViewFiles.SelectedItem is GetFilesHelper workspaceInfo)
                {
                    ProjectBrowserView.GetWorkSpaceHistory(workspaceInfo.fileAdress, workspaceInfo.fileName);
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// async void is needed for an event handler; the try around the await also catches faults
        /// from GetLatestItemAsync, which would otherwise escape unobserved.
        /// </summary>
        private async void cmItemGetLatestD_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

                var model = new StorageItem();

                // The selection goes through SelectedIndex into appView.getFilesInDepot, so the
                // list must show that collection in the same order; items whose text is empty are
                // ignored.
                if (lstViewDepotFiles.SelectedItem != null && lstViewDepotFiles.SelectedItem.ToString().Length != 0)
                {
                    model.RelativePath = appView.getFilesInDepot[lstViewDepotFiles.SelectedIndex].fileAdress;
                    model.FileName = appView.getFilesInDepot[lstViewDepotFiles.SelectedIndex].fileName;

                    if (!String.IsNullOrEmpty(model.FileName) && storage != null)
                    {
                        // The fetch is awaited, so refreshing the window and clearing the
                        // selection only happen after it finishes.
                        await storage.GetLatestItemAsync(model);
                    }

                    // The same Hide and Show pair on the main window follows every file action in
                    // this class; keep it before the selection reset if you change the order.
                    Application.Current.MainWindow.Hide();
                    Application.Current.MainWindow.Show();

                    Console.WriteLine(model.FileName + " was successfully synced from depot!");

                    // Clearing both lists forces a new selection before the next action, because
                    // the appCommands hand-off values have been reset.
                    lstViewFiles.SelectedItem = null;
                    lstViewDepotFiles.SelectedItem = null;
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        private void cmItemOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // wsp is null when the selection is not a WorkspaceInfo; OpenLocalWorkspace then does
            // nothing.
            var wsp = lstViewFiles.SelectedItem as WorkspaceInfo;

            OpenLocalWorkspace(wsp);
        }

        /// <summary>
        /// Opens Explorer on the folder that holds the selected workspace, or on the vessel folder
        /// when the selection is not a WorkspaceInfo.
        /// </summary>
        private void cmItemOpenIn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (lstViewFiles.SelectedItem is WorkspaceInfo wsp)
            {
                try
                {
                    var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                    if (storage == null)
                    {
                        return;
                    }
                    // TrimStart matters because Path.Combine drops its first argument when the
                    // second is rooted: with ClientRoot "C:\Root" and RelPath "\V1\a.ws",
                    // "V1\a.ws" combines to "C:\Root\V1\a.ws", giving the folder "C:\Root\V1".
                    // Only '\\' is trimmed here, while OpenLocalWorkspace also trims '/'.
                    var path = System.IO.Path.GetDirectoryName(Path.Combine(storage.ClientRoot, wsp.RelPath.TrimStart('\\')));
                    if (Directory.Exists(path))
                    {
                        // With UseShellExecute and the open verb, a directory path opens in the
                        // shell's file browser instead of being run as a program.
                        Process.Start(new ProcessStartInfo()
                        {
                            FileName = path,
                            UseShellExecute = true,
                            Verb = "open"
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error(ex);
                }
            }
            else
            {
                var dataContext = (this.DataContext as ApplicationMenuViewModel);
                if (dataContext != null && Directory.Exists(dataContext.VesselFolder))
                {
                    try
                    {
                        // Any failure to start the shell on the vessel folder is swallowed without
                        // logging, unlike the workspace branch above.
                        System.Diagnostics.Process.Start(new ProcessStartInfo(dataContext.VesselFolder) { UseShellExecute = true });
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected local file in Notepad, using appCommands' hand-off fields as scratch
        /// space and clearing them afterwards.
        /// </summary>
        private void cmItemOpenNotepad_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            try
            {
                var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (storage != null)
                {
                    string tempAddress = storage.ClientRoot;
                    if (lstViewFiles.SelectedItem != null && lstViewFiles.SelectedItem.ToString().Length != 0)
                    {
                        // The file name is only refreshed when the selected item has text, while
                        // the folder is always read at SelectedIndex.
                        appCommands.MyFileNameFromRecent = appView.getFilesInFolders[lstViewFiles.SelectedIndex].fileName;
                    }
                    appCommands.MyFileAddressFromRecent = appView.getFilesInFolders[lstViewFiles.SelectedIndex].fileAdress;

                    // The path is built by concatenation: ClientRoot "C:\Root", address "V1" and
                    // name "a.txt" give "C:\Root\V1\a.txt"; an address that already starts with a
                    // backslash produces a doubled separator.
                    string destPath = tempAddress + "\\" + appCommands.MyFileAddressFromRecent + "\\" + appCommands.MyFileNameFromRecent;
                    // The path is wrapped in quotes so that spaces in folder or file names stay
                    // one argument.
                    var process1 = Process.Start("notepad.exe", "\"" + destPath + "\"");

                }
                appCommands.MyFileNameFromRecent = "";
                appCommands.MyFileAddressFromRecent = "";
                Application.Current.MainWindow.Hide();
                Application.Current.MainWindow.Show();
                lstViewFiles.SelectedItem = null;
                lstViewDepotFiles.SelectedItem = null;
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }

        }

        /// <summary>
        /// Same flow as the Notepad handler, but starts the executable named in the Process.Start
        /// call, found by the shell's normal lookup; if it isn't found, Process.Start throws and
        /// the exception is logged.
        /// </summary>
        private void cmItemOpenNotepadplus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (storage != null)
                {
                    string tempAddress = storage.ClientRoot;
                    if (lstViewFiles.SelectedItem != null && lstViewFiles.SelectedItem.ToString().Length != 0)
                    {
                        appCommands.MyFileNameFromRecent = appView.getFilesInFolders[lstViewFiles.SelectedIndex].fileName;
                    }
                    appCommands.MyFileAddressFromRecent = appView.getFilesInFolders[lstViewFiles.SelectedIndex].fileAdress;

                    string destPath = tempAddress + "\\" + appCommands.MyFileAddressFromRecent + "\\" + appCommands.MyFileNameFromRecent;
                    var process1 = Process.Start("Notepad++", "\"" + destPath + "\"");

                }
                appCommands.MyFileNameFromRecent = "";
                appCommands.MyFileAddressFromRecent = "";
                Application.Current.MainWindow.Hide();
                Application.Current.MainWindow.Show();
                lstViewFiles.SelectedItem = null;
                lstViewDepotFiles.SelectedItem = null;
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// Double-clicking a depot file does the same fetch as its Get Latest context-menu item.
        /// </summary>
        private async void lstViewDepotFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (lstViewDepotFiles.SelectedItem != null)
                {
                    var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;

                    var model = new StorageItem();

                    if (lstViewDepotFiles.SelectedItem != null && lstViewDepotFiles.SelectedItem.ToString().Length != 0)
                    {
                        model.RelativePath = appView.getFilesInDepot[lstViewDepotFiles.SelectedIndex].fileAdress;
                        model.FileName = appView.getFilesInDepot[lstViewDepotFiles.SelectedIndex].fileName;

                        if (!String.IsNullOrEmpty(model.FileName) && storage != null)
                        {
                            await storage.GetLatestItemAsync(model);
                        }

                        Application.Current.MainWindow.Hide();
                        Application.Current.MainWindow.Show();

                        Console.WriteLine(model.FileName + " was successfully synced from depot!");

                        lstViewFiles.SelectedItem = null;
                        lstViewDepotFiles.SelectedItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }
        /// <summary>
        /// Double-clicking opens the selected item; a selection that is not a WorkspaceInfo is
        /// ignored.
        /// </summary>
        private void lstViewFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenLocalWorkspace(lstViewFiles.SelectedItem as WorkspaceInfo);
        }
        /// <summary>
        /// Turns the workspace's stored relative path into an absolute path under ClientRoot and
        /// opens it without prompts; null input or a missing storage service does nothing.
        /// </summary>
        private void OpenLocalWorkspace(WorkspaceInfo wspInfo)
        {
            try
            {
                var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
                if (wspInfo != null && storage != null)
                {
                    // Both separators are trimmed so that the relative path can't root itself and
                    // make Path.Combine discard ClientRoot.
                    var wspAbsPath = System.IO.Path.Combine(storage.ClientRoot, wspInfo.RelPath.TrimStart('\\', '/'));

                    appCommands.MyFileAddressFromRecent = System.IO.Path.GetDirectoryName(wspAbsPath);
                    appCommands.MyFileNameFromRecent = System.IO.Path.GetFileName(wspAbsPath);
                    // Path.GetFileName gives null only for null input, so this almost always
                    // passes; an empty name from a path that ends in a separator passes too.
                    if (appCommands.MyFileNameFromRecent != null)
                    {
                        // The menu stays disabled until OpenCompleted runs, which blocks a second
                        // open in the meantime; the catch below re-enables it when the call
                        // throws.
                        appMenu.IsEnabled = false;
                        ApplicationMenuCommands.WorkspaceOpenCompletedCallback functionPointer2 = OpenCompleted;
                        // The hand-off fields are cleared as soon as this call returns, so
                        // ProjectOpenSilent must read them before it returns and not later.
                        appCommands.ProjectOpenSilent(functionPointer2);
                        appCommands.MyFileNameFromRecent = "";
                        appCommands.MyFileAddressFromRecent = "";
                        Application.Current.MainWindow.Hide();
                        Application.Current.MainWindow.Show();
                        lstViewFiles.SelectedItem = null;
                        lstViewDepotFiles.SelectedItem = null;
                    }
                }
            }
            catch (Exception ex)
            {
                appMenu.IsEnabled = true;
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// The workspaceWasOpened flag is not read: success and failure both re-enable the menu and
        /// the open control, and close the backstage if it is still visible.
        /// </summary>
        public void OpenCompleted(bool workspaceWasOpened)
        {
            appMenu.IsEnabled = true;
            openControl.IsEnabled = true;
            if (appMenu.IsVisible)
            {
                CloseFileMenu();
            }
        }

        /// <summary>
        /// Walks up Parent from appMenu to the ApplicationMenu and then to the Ribbon; if this
        /// nesting changes in the XAML, the method silently does nothing.
        /// </summary>
        private void CloseFileMenu()
        {
            if (appMenu.Parent is ActiproSoftware.Windows.Controls.Ribbon.Controls.ApplicationMenu backstage)
            {
                if (backstage.Parent is ActiproSoftware.Windows.Controls.Ribbon.Ribbon ribbon && ribbon != null)
                {
                    ribbon.IsApplicationMenuOpen = false;
                }
            }
        }


        private void btnOptions_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            OpenOptions();
        }

        /// <summary>
        /// Saves the folder settings before showing the dialog and compares them afterwards, which
        /// relies on ShowDialog returning only once the dialog has closed.
        /// </summary>
        private void OpenOptions(string entryName = "")
        {
            var savelocalfolder = Settings.Default.LocalFolder;
            var saveVesselFolderName = Settings.Default.VesselFolderName;
            ServiceContainer.Current.Resolve<IDialogService>()
                .ShowDialog<OptionsViewModel>(vm => 
                {
                    // A non-blank entryName preselects the options entry whose Name matches
                    // exactly; an unknown name leaves the dialog's default selection.
                    if (!String.IsNullOrWhiteSpace(entryName))
                    {
                        var selected = vm.OptionsEntries.FirstOrDefault(p => p.Name == entryName);
                        if (selected != null)
                        {
                            vm.SelectedEntry = selected;
                        }
                    }
                });

            // Add new vessel folder if options are changed
            var localfolder = Settings.Default.LocalFolder;
            var VesselFolderName = Settings.Default.VesselFolderName;
            // A change to either setting registers the combined folder, for example LocalFolder
            // "D:\Work" with VesselFolderName "Ships" gives "D:\Work\Ships", and tells appView to
            // reload vessels.
            if (savelocalfolder != localfolder || saveVesselFolderName != VesselFolderName)
            {
                RecentFilesList.CurrentInstance.AddVesselFolder(Path.Combine(localfolder, VesselFolderName));
                appView.OnVesselDirChanged();
            }
        }

        /// <summary>
        /// CanSave chooses between the Save As form and the message shown instead; Hidden rather
        /// than Collapsed keeps both in the layout.
        /// </summary>
        private void SaveAsBackstageTab_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (appCommands.CanSave())
            {
                MessageSeparator.Visibility = Visibility.Hidden;
                SaveAsPresenter.Visibility = Visibility.Visible;
            }
            else
            {
                MessageSeparator.Visibility = Visibility.Visible;
                SaveAsPresenter.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Works like the Save As tab, and also disables the tab from its own Loaded handler when
        /// nothing can be saved.
        /// </summary>
        private void SaveRevisionBackstageTab_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (appCommands.CanSave())
            {
                SaveRevisionBackstageTab.IsEnabled = true;
                MessageSeparator2.Visibility = Visibility.Hidden;
                SaveRevisionPresenter.Visibility = Visibility.Visible;
            }
            else
            {
                SaveRevisionBackstageTab.IsEnabled = false;
                MessageSeparator2.Visibility = Visibility.Visible;
                SaveRevisionPresenter.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Both the classic install folder and the named executable inside it must exist; the
        /// folder alone gives false.
        /// </summary>
        private bool IsClassicAvailable()
        {
            string instdir = HullPath.InstallDirClassic();
            return Directory.Exists(instdir) && File.Exists(Path.Combine(instdir, @"GALDALOR.BRIX.Explorer.exe"));
        }

        private void BtnOpen_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            OpenLocalWorkspace(lstViewFiles.SelectedItem as WorkspaceInfo);
        }

        /// <summary>
        /// Any theme other than MetroDark switches to MetroDark, and MetroDark switches to
        /// MetroLight; BeginUpdate/EndUpdate batch the change, and finally keeps them paired when
        /// the change throws.
        /// </summary>
        private void debugToggleTheme()
        {
            ThemeManager.BeginUpdate();
            try
            {
                if (ThemeManager.CurrentTheme == "MetroDark")
                {
                    ThemeManager.CurrentTheme = "MetroLight";
                }
                else
                {
                    ThemeManager.CurrentTheme = "MetroDark";
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            finally
            {
                ThemeManager.EndUpdate();
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            try
            {
                // The link is opened through the shell; Handled is only set on success, so on
                // failure the event keeps routing.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            }
            catch (Exception ex)
            {

                LogService.Error(ex);
            }
        }

        /// <summary>
        /// How the help file is found depends on the sender's Tag: empty disables the button; a
        /// "%classic%\" prefix maps into the classic install folder; a path with a backslash is
        /// taken relative to this assembly's folder; a bare name is looked up in
        /// HelpProvider.HelpFileFolder.
        /// </summary>
        private void btnLocalDoc_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            if (sender is FrameworkElement frameworkElement) 
            {
                try
                {
                    string helpFile = frameworkElement.Tag as string;
                    if (String.IsNullOrEmpty(helpFile))
                    {
                        ((FrameworkElement)sender).IsEnabled = false;
                    }
                    else if (helpFile.StartsWith(@"%classic%\"))
                    {
                        var instdir = HullPath.InstallDirClassic();
                        if (!Directory.Exists(instdir))
                        {
                            LogService.Error("Classic Nauticus Hull is not installed. Document not available.", true);
                            return;
                        }
                        // Replace also removes the backslash, so instdir must end with a
                        // separator: "%classic%\doc\a.pdf" with "C:\Classic\" becomes
                        // "C:\Classic\doc\a.pdf".
                        helpFile = helpFile.Replace(@"%classic%\", instdir);
                        helpCommands.DisplayFile(helpFile);
                    }
                    else if (helpFile.Contains(@"\"))
                    {
                        var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                        var path2 = System.IO.Path.Combine(path, helpFile);
                        helpCommands.DisplayFile(path2);
                    }
                    else
                    {
                        // The folder's LocalPath has no trailing separator and the parts are
                        // joined by concatenation, so HelpFileFolder must start and end with one
                        // for the path to be valid.
                        string local = (new Uri(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location))).LocalPath + HelpProvider.HelpFileFolder + helpFile;
                        helpCommands.DisplayFile(local);
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error("Can't open document. ", ex);
                }
            }
        }

        /// <summary>
        /// Null args or IsShown not true are ignored; otherwise Selected chooses the options entry
        /// to preselect.
        /// </summary>
        private void OnSettingsVisibleChanged(SettingsVisibleChanged args)
        {
            if (args?.IsShown == true)
            {
                OpenOptions(args.Selected);
            }
        }

        /// <summary>
        /// Removes every selected workspace from the recent list and refreshes the view only when
        /// at least one entry was actually removed; the typed foreach throws if a selected item is
        /// not a WorkspaceInfo.
        /// </summary>
        private void MenuItemRemoveRecent_Click(object sender, RoutedEventArgs e)
        {
            var sum = 0;
            foreach (WorkspaceInfo wspInfo in lstViewFiles.SelectedItems)
            {
                sum += RecentFilesList.CurrentInstance.Remove(wspInfo.Vessel, wspInfo.Name);
            }
            if (sum > 0)
            {
                // Reads the DataContext again instead of using appView, so a replaced DataContext
                // of another type skips the refresh.
                var appview = base.DataContext as ApplicationMenuViewModel;
                appview?.UpdateVesselsAndWorkspaceInfo();
            }
        }

        /// <summary>
        /// Marks the event handled to stop the default opening, then opens the sender's own menu
        /// with the sender as PlacementTarget, so the menu is placed against the element that was
        /// right-clicked.
        /// </summary>
        private void Our_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            e.Handled = true;
            var host = sender as FrameworkElement;
            if (host?.ContextMenu != null)
            {
                ContextMenu cm = host.ContextMenu;
                cm.PlacementTarget = host;
                cm.IsOpen = true;
            }
        }
    }
}
