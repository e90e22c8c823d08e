using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using ActiproSoftware.Windows.Themes;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using Microsoft.Win32;

namespace GALDALOR.Commons.Plugin.Container.Commands
{
    /// <summary>
    /// Encapculates view-specific commands only available to views.
    /// Application commands are handled elsewhere, anywhere someone needs them.
    /// 
    /// Commands are implemented using the Commanding-illustration at 
    /// http://www.wpftutorial.net/SimpleMVVMExample.html
    /// </summary>
    internal class RibbonViewCommands
    {
        // No extension
        private const string IsolatedStorageFileName = "NauticusHullDockSiteLayout";

        // This layout file will be used to reset view.
        private const string DefaultDockSiteLayoutFileName = "Config\\DefaultDockSiteLayout.xml";
        private const string LayoutFileFilter = "Layout Files (.nhl)|*.nhl|XML Files (.xml)|*.xml|All Files (*.*)|*.*";


        private readonly DockSite _mainDockSite;
        private readonly Ribbon _viewRibbon;

        /// <summary>
        /// When problem occured, usually we no longer try to save layout as this may harm user settings.
        /// </summary>
        private static bool _isProblemWithLayout;

        /// <summary>
        /// Set a screen layout that is optimized for modeling
        /// </summary>
        public DelegateCommand LoadModellingOptimizedViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets a screen layout that is optimized for print previews
        /// </summary>
        public DelegateCommand LoadPrintPreviewOptimizedViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Set a screen layout that is optimized for bulk data entry
        /// </summary>
        public DelegateCommand LoadDataOptimizedViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Load a user stored screen layout
        /// </summary>
        public DelegateCommand LoadUserStoredViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Store current screen layout from the user 
        /// </summary>
        public DelegateCommand StoreScreenViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Method to reset all window and dialog layouts to the way they were when the application was installed
        /// </summary>
        public DelegateCommand ResetScreenViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Minimizes the screen real-estate taken up by menus, ribbons, docking-windows etc.
        /// </summary>
        public DelegateCommand ShowFullScreenViewCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Maximizes the screen real-estate taken up by menus, ribbons, docking-windows etc.
        /// </summary>
        public DelegateCommand ShowNormalScreenViewCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// Show the normal (docked) main container
        /// </summary>
        public DelegateCommand ShowNormalMainContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the main container as a floating window
        /// </summary>
        public DelegateCommand ShowFloatingMainContainerCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// Hides the then normal (docked) main container
        /// </summary>
        public DelegateCommand HideMainContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the normal (docked) browse window
        /// </summary>
        public DelegateCommand ShowNormalBrowseWindowCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the browse window as a floating window
        /// </summary>
        public DelegateCommand ShowFloatingBrowseWindowCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the then normal (docked) browse window
        /// </summary>
        public DelegateCommand HideBrowseWindowCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Dock it
        /// </summary>
        public DelegateCommand ShowDockedBrowseWindowCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// Show the normal (docked) output container
        /// </summary>
        public DelegateCommand ShowNormalOutputContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the output container as a floating window
        /// </summary>
        public DelegateCommand ShowFloatingOutputContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the then normal (docked) output container
        /// </summary>
        public DelegateCommand HideOutputContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Docks the output container
        /// </summary>
        public DelegateCommand ShowDockedOutputContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the normal (docked) property container
        /// </summary>
        public DelegateCommand ShowNormalPropertyContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Docks the property container
        /// </summary>
        public DelegateCommand ShowDockedPropertyContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Show the normal (docked) property container as a floating window
        /// </summary>
        public DelegateCommand ShowFloatingPropertyContainerCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Hides the then normal (docked) property container
        /// </summary>
        public DelegateCommand HidePropertyContainerCommand
        {
            get;
            private set;
        }


        /// <summary>
        /// Creates a new floating window containing the current model view
        /// </summary>
        public DelegateCommand OpenNewWindowCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Adjust the visibility of all windows and reposition them so as to have easy access to them all
        /// </summary>
        public DelegateCommand ArrangeAllWindowsCommand
        {
            get;
            private set;
        }


        private string _lastUsedLayoutFile = string.Empty;
        /// <summary>
        /// Constructer
        /// </summary>
        /// <param name="mainWindow">Main window, needed in some functions</param>
        /// <param name="windowViewRibbon">Window ribbon, needed in some functions</param>
        public RibbonViewCommands(DockSite mainWindow, Ribbon windowViewRibbon)
        {
            _mainDockSite = mainWindow;
            _viewRibbon = windowViewRibbon;

            // Commands built on NotYetImplemented are always disabled by CanNotYetImplemented.
            LoadModellingOptimizedViewCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            LoadPrintPreviewOptimizedViewCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            LoadDataOptimizedViewCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            LoadUserStoredViewCommand = new DelegateCommand(RetrieveScreenView, CanRetrieveScreenView);
            StoreScreenViewCommand = new DelegateCommand(StoreScreenView, CanStoreScreenView);
            ResetScreenViewCommand = new DelegateCommand(ResetScreenView, CanResetScreenView);
            ShowFullScreenViewCommand = new DelegateCommand(ShowFullScreenView, CanShowFullScreenView);
            ShowNormalScreenViewCommand = new DelegateCommand(ShowNormalScreenView, CanShowNormalScreenView);

            ShowNormalMainContainerCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            ShowFloatingMainContainerCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            HideMainContainerCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);

            ShowNormalBrowseWindowCommand = new DelegateCommand(ShowNormalBrowseWindow, CanShowNormalBrowseWindow);
            ShowFloatingBrowseWindowCommand = new DelegateCommand(ShowFloatingBrowseWindow, CanShowFloatingBrowseWindow);
            ShowDockedBrowseWindowCommand = new DelegateCommand(ShowDockedBrowseWindow, CanShowDockedBrowseWindow);
            HideBrowseWindowCommand = new DelegateCommand(HideBrowseWindow, CanHideBrowseWindow);

            ShowNormalOutputContainerCommand = new DelegateCommand(ShowNormalOutputContainer, CanShowNormalOutputContainer);
            ShowFloatingOutputContainerCommand = new DelegateCommand(ShowFloatingOutputContainer, CanShowFloatingOutputContainer);
            ShowDockedOutputContainerCommand = new DelegateCommand(ShowDockedOutputContainer, CanShowDockedOutputContainer);
            HideOutputContainerCommand = new DelegateCommand(HideOutputContainer, CanHideOutputContainer);


            ShowNormalPropertyContainerCommand = new DelegateCommand(ShowNormalPropertyContainer, CanShowNormalPropertyContainer);
            ShowDockedPropertyContainerCommand = new DelegateCommand(ShowDockedPropertyContainer, CanShowDockedPropertyContainer);
            ShowFloatingPropertyContainerCommand = new DelegateCommand(ShowFloatingPropertyContainer, CanShowFloatingPropertyContainer);
            HidePropertyContainerCommand = new DelegateCommand(HidePropertyContainer, CanHidePropertyContainer);

            OpenNewWindowCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
            ArrangeAllWindowsCommand = new DelegateCommand(NotYetImplemented, CanNotYetImplemented);
        }

        /// <summary>
        /// Persist current layout to designated location.
        /// </summary>
        /// <param name="filename">Complete path to file to store layout in, or empty string to store in
        /// isolated user storage.</param>
        /// <param name="mainDockSite">App's main docksite</param>
        /// <param name="mainRibbon">App's main ribbon</param>
        public static async Task StoreCurrentViewLayout(string filename, DockSite mainDockSite, Ribbon mainRibbon)
        {
            //// Get a layout serializer
            DockSiteLayoutSerializer layoutSerializer = new DockSiteLayoutSerializer();

            // Serialization scope is based upon whether a filename has been provided or not
            layoutSerializer.SerializationBehavior =
                string.IsNullOrWhiteSpace(filename) ?
                DockSiteSerializationBehavior.All : DockSiteSerializationBehavior.ToolWindowsOnly;

            // Serialize to a string
            StringBuilder xmlData = new StringBuilder();

            // Store layout, add CategoryName and finally close root node
            xmlData.AppendLine("<Configuration>");
            // The serializer's XML is nested inside a Configuration root next to the CategoryName
            // and Theme elements. LoadViewLayout finds each of them by tag name, so these names
            // must stay in step with it.
            xmlData.AppendLine(layoutSerializer.SaveToString(mainDockSite));

            //only remember last category if it is not null. 
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            // If the plugin service does not resolve as a PluginService, the cast gives null and
            // no category is written.
            PluginCategory currentCategory = pluginService?.CurrentCategory;
            if (currentCategory != null)
            {
                xmlData.AppendFormat("<CategoryName>{0}</CategoryName>{1}",
                    currentCategory.Category, Environment.NewLine);
            }

            //only remember current theme if the user has explicitly choosen one. 
            if (ThemeManager.HasAutomaticThemes == false)
            {
                xmlData.AppendFormat("<Theme>{0}</Theme>{1}",
                    ThemeManager.CurrentTheme, Environment.NewLine);
            }

            xmlData.AppendLine("</Configuration>");

            // Persist it
            await SaveAppSettings(filename, xmlData.ToString());

        }

        /// <summary>
        /// Loads view layout configuration from file.
        /// </summary>
        /// <param name="completeDockSiteLayoutPathAndFileName">File to get layout from, empty if to fetch from storage</param>
        /// <param name="mainDockSite">App's mainDocksite object</param>
        /// <param name="mainRibbon">App's mainRibbon object</param>
        public static void LoadViewLayout(string completeDockSiteLayoutPathAndFileName, DockSite mainDockSite, Ribbon mainRibbon)
        {
            var doc = new XmlDocument();

            //windowLayoutName is complete path and filename
            if (File.Exists(completeDockSiteLayoutPathAndFileName))
            {
                // A file path that exists supersedes the stored layout, so the stored copy is
                // deleted first; the next startup without a file then falls back to whatever is
                // saved next rather than an older layout.
                var f = IsolatedStorageFile.GetUserStoreForAssembly();
                if (f.FileExists(IsolatedStorageFileName))
                {
                    f.DeleteFile(IsolatedStorageFileName);
                }

                using (var sr = new StreamReader(completeDockSiteLayoutPathAndFileName))
                    doc.Load(sr);
            }
            else
            {
                // Holding Ctrl discards the stored layout
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    var store = IsolatedStorageFile.GetUserStoreForAssembly();
                    if (store.FileExists(IsolatedStorageFileName))
                    {
                        store.DeleteFile(IsolatedStorageFileName);
                    }

                    // No refresh runs on this path.
                    return;
                }

                var f = IsolatedStorageFile.GetUserStoreForAssembly();
                if (!f.FileExists(IsolatedStorageFileName))
                {
                    // When nothing is stored there is nothing to load, and theme and refresh are
                    // skipped.
                    return;
                }

                using (var stream = new IsolatedStorageFileStream(IsolatedStorageFileName, FileMode.Open, f))
                using (var sr = new StreamReader(stream))
                    doc.Load(sr);

                // A stored layout with no Content element is treated as corrupt: it is logged,
                // deleted so it will not be retried, and nothing is applied, leaving the current
                // layout as it is.
                XmlNodeList contentNodes = doc.GetElementsByTagName("Content");
                if (contentNodes == null || contentNodes.Count == 0)
                {
                    LogService.Error("There was a problem with last used window layout. Using default layout.");
                    if (f.FileExists(IsolatedStorageFileName))
                    {
                        f.DeleteFile(IsolatedStorageFileName);
                    }

                    return;
                }
            }

            //If a speciel theme has been set by user, that theme will be used. 
            //Else, whatever theme was in use the last time the user changed layout will be used, as this means the default value.
            XmlNode themeNode = doc.GetElementsByTagName("Theme").Item(0);   // Theme
            // An explicit Theme element turns off automatic theming before the theme is set.
            // Without it, automatic theme registration would keep choosing the theme and override
            // the stored one.
            if (!string.IsNullOrWhiteSpace(themeNode?.InnerText))
            {
                if (ThemeManager.HasAutomaticThemes)
                {
                    ThemeManager.UnregisterAutomaticThemes();
                }
                ThemeManager.CurrentTheme = themeNode.InnerText;
            }
            else if (ThemeManager.HasAutomaticThemes == false)
            {
                //Initial ribbon theme.
                ThemeManager.RegisterAutomaticThemes("MetroLight", "Dark", "HighContrast");
            }

            XmlNode dockSiteLayoutNode = doc.GetElementsByTagName("DockSiteLayout").Item(0);    //The layout
            if (dockSiteLayoutNode != null)
            {
                // Only tool windows are restored, and windows are lazy-loaded, so document windows
                // that are open now are kept even when the file was saved with the All behavior.
                DockSiteLayoutSerializer docSiteLayoutSerializer = new DockSiteLayoutSerializer
                {
                    SerializationBehavior = DockSiteSerializationBehavior.ToolWindowsOnly,
                    ToolWindowDeserializationBehavior = DockingWindowDeserializationBehavior.LazyLoad,
                    DocumentWindowDeserializationBehavior = DockingWindowDeserializationBehavior.LazyLoad
                };

                // OuterXml is passed so the serializer receives the DockSiteLayout element itself,
                // not just its children.
                docSiteLayoutSerializer.LoadFromString(dockSiteLayoutNode.OuterXml, mainDockSite);
            }

            //// Refresh screen
            RefreshView();
        }


        /// <summary>
        /// Publishes selection, workspace, category and settings events so plugins rebuild their
        /// views for the newly loaded layout. It does nothing unless the event aggregator, the
        /// plugin service and a PluginWorkspace are all available.
        /// </summary>
        private static void RefreshView()
        {
            // To trigger plugin TagCompletionProvider...
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // We want to trigger the check for TagCompletionProvider and AutoComplete.UpgradeTagCollectionInitializer
            var currentService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            PluginWorkspace currentPluginWorkspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
            if (currentPluginWorkspace != null && eventAggregator != null && currentService != null)
            {
                try
                {
                    IWorkspaceItem currentPluginWorkspaceItem = currentPluginWorkspace.CurrentItem;
                    object currentPluginWorkspaceSelected = currentPluginWorkspace.SelectionContext.Selected;
                    
                    // With no current item or selection and help context "6", only a
                    // CategoryChanged for "CompartmentsAndLoads" is published, in place of the
                    // selection and workspace events.
                    if (currentPluginWorkspaceItem == null && currentPluginWorkspaceSelected == null
                        && "6" == currentPluginWorkspace.SelectionContext.CurrentHelpContext)
                    {
                        eventAggregator.Publish(new CategoryChanged
                        {
                            CategoryName = "CompartmentsAndLoads"
                        });
                    } else {
                        eventAggregator.Publish(
                            new SelectionChanged
                            {
                                Sender = null,
                                Item = currentPluginWorkspaceItem,
                                Selected = currentPluginWorkspaceSelected
                            });
                        eventAggregator.Publish(
                            new WorkspaceChanged(
                                WorkspaceChangeAction.Activated,
                                workspaceService.CurrentWorkspace, EnumWorkspaceChangedItem.None));

                        // CategoryChanged is published only when the current item has a non-blank
                        // category.
                        if (!string.IsNullOrWhiteSpace(currentPluginWorkspace.CurrentItem?.Category))
                        {
                            eventAggregator.Publish(new CategoryChanged
                            {
                                CategoryName = currentPluginWorkspace.CurrentItem.Category
                            });
                        }
                    }
                    // SettingsChanged is published on both branches.
                    eventAggregator.Publish(new SettingsChanged());
                }
                catch (Exception ex)
                {
                    LogService.Error("Fail to refrech view upon LoadViewLayout.", ex, false, false);
                }
            }
        }

        /// <summary>
        /// Carefully persists current layout. Throws no exceptions.
        /// </summary>
        private static async Task SaveAppSettings(string fileName, string serializedData)
        {
            // If no file name, use isolated storage 
            if (string.IsNullOrEmpty(fileName))
            {
                try
                {
                    var f = IsolatedStorageFile.GetUserStoreForAssembly();
                    
                    // Once a reset has failed or was finished with Ctrl held, saving to storage
                    // deletes the stored layout instead, so the next start uses the default. The
                    // flag is static and is never cleared here, so this lasts for the rest of the
                    // process.
                    if(_isProblemWithLayout)
                    {
                        if (f.FileExists(IsolatedStorageFileName))
                        {
                            f.DeleteFile(IsolatedStorageFileName);
                        }

                        return;
                    }

                    // FileMode.Create truncates any existing stored layout, so a shorter layout
                    // leaves no trailing data behind.
                    using (var iWriter = new StreamWriter(new IsolatedStorageFileStream(IsolatedStorageFileName, FileMode.Create, f)))
                    {
                        if (iWriter != null)
                            await iWriter.WriteAsync(serializedData);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are shown to the user and not rethrown, so callers that await this
                    // never see an exception from the write.
                    MessageBox.Show(ex.Message, "Could not save window layout to isolated storage.\n" + ex.Message);
                }
            }
            else // Use URL path instead
            {
                try
                {
                    // false overwrites the file rather than appending to it.
                    using (var writer = new StreamWriter(fileName, false))
                    {
                        if (writer != null)
                            await writer.WriteAsync(serializedData);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Could not save window layout to file '" + fileName + "\'.\n" + ex.Message);
                }
            }
        }

        private void NotYetImplemented()
        {
            MessageBox.Show("Sorry, this feature is not yet implemented");
        }

        /// <summary>
        /// Always false, so commands bound to this are shown disabled and the message below is not
        /// reached from the UI.
        /// </summary>
        private bool CanNotYetImplemented()
        {
            return false;
        }

        /// <summary>
        /// Function opens an OpenFileDialog so the user can select a previously stored screen layout.
        /// It subsequently reloads that layout.
        /// The third party control Actipro has to close all its views and reopen them to show the user a 
        /// different screen layout.
        /// </summary>
        private void RetrieveScreenView()
        {
            string workLayoutFile = string.Empty;
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = LayoutFileFilter;
                openFileDialog.FilterIndex = 1;
                openFileDialog.Multiselect = false;
                openFileDialog.Title = @"Select a file for reading windows layout from.";
                // The dialog is owned by the main window so it stays modal to it.
                if (openFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                {
                    workLayoutFile = openFileDialog.FileName;

                    // Remeber last used layout file name
                    _lastUsedLayoutFile = workLayoutFile;
                    //// Pass this filename to the model
                    LoadViewLayout(workLayoutFile, _mainDockSite, _viewRibbon);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error reading layout file: " + workLayoutFile + "\n" + exc.Message, "Retreive screen view");
            }
        }

        private bool CanRetrieveScreenView()
        {
            return true;
        }

        /// <summary>
        /// Function opens a save file dialog so the user can save the current screen layout. 
        /// It subsequently saves that layout information to file.
        /// The third party control Actipro has to close all its views and reopen them to show the user a 
        /// different screen layout.
        /// </summary>
        private async void StoreScreenView()
        {
            string layoutFile = string.Empty;
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = LayoutFileFilter;
                saveFileDialog.FilterIndex = 1;
                // The last file loaded is offered as the default name, and "UserLayout1" is used
                // when no file has been loaded yet. Saving does not update it.
                saveFileDialog.FileName = _lastUsedLayoutFile != string.Empty ? _lastUsedLayoutFile : "UserLayout1";
                saveFileDialog.Title = "Select or write a name for a file to store the window layout in.";
                var dialogResult = saveFileDialog.ShowDialog(Application.Current.MainWindow);
                // The file name is read before the result is checked so the error message can show
                // it.
                layoutFile = saveFileDialog.FileName;
                if (dialogResult == true)
                {
                    // StoreScreenView is async void, so any exception must be caught inside it; an
                    // uncaught one would not reach the caller.
                    await StoreCurrentViewLayout(layoutFile, _mainDockSite, _viewRibbon);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error saving file: " + layoutFile + "\r\n" + exc.Message);
            }
        }

        private bool CanStoreScreenView()
        {
            return true;
        }

        /// <summary>
        /// Function resets all window layout information to the default layout
        /// </summary>
        private void ResetScreenView()
        {
            try
            {
                // The default layout is looked up next to the executing assembly, in its Config
                // folder.
                string layoutFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DefaultDockSiteLayoutFileName);
                if (File.Exists(layoutFile))
                {
                    LoadViewLayout(layoutFile, _mainDockSite, _viewRibbon);

                    //Make sure we get the results tabs back. 
                    if (!IsCurrentLayoutOK(_mainDockSite))
                    {
                        _isProblemWithLayout = true;                            // Inform that layout cannot be stored to isoalted storage. Prevent harming isolated storage.
                        MessageBox.Show("Unable to restore result windows. Please restart Nauticus Hull in order to complete this restore.", "Reset view", MessageBoxButton.OK, MessageBoxImage.Information);
                    } else if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        _isProblemWithLayout = true;                            // Inform that layout cannot be stored to isoalted storage. Prevent harming isolated storage.
                        MessageBox.Show("Layout will be completely restored upon restart of Nauticus Hull.", "Reset view", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    MessageBox.Show("Installed default window layout file is missing!.", "Reset screen view");
                }
            }
            catch (Exception ex)
            {
                // Any failure also blocks saving, for the same reason as above.
                _isProblemWithLayout = true;
                LogService.Error($"Fail to reset screen view. ", ex);
                MessageBox.Show("Default layout could not be applied at current stage. Please restart Nauticus Hull in order to complete this operation.", "Reset view", MessageBoxButton.OK, MessageBoxImage.Information);
            }

        }

        private bool CanResetScreenView()
        {
            return true;
        }

        /// <summary>
        /// Verifying all necessary tools windows to restore: {"Browse", "Output", "Messages", "Properties" and "Script"}
        /// If some is missing, or if "Messages" window is missing, the layout want be sufficient.
        /// </summary>
        /// <param name="dockSite">Current docksite</param>
        /// <returns>True, if layout is valid. False if something is missing.</returns>
        private static bool IsCurrentLayoutOK(DockSite dockSite)
        {
            //Verify that all tab window is beeing restored. Some of them have special reference from C# code. 
            var toolWinTitles = new[] { "Browse", "Output", "Messages", "Properties", "Script" };
            try
            {
                var toolWindows = new List<string>();
                foreach (var tw in dockSite.ToolWindows)
                {
                    if(string.IsNullOrWhiteSpace(tw.Name))
                    {
                        LogService.Error("dockSite.ToolWindows have tool without Name.");
                        return false;
                    }
                    if (toolWindows.Contains(tw.Name))
                    {
                        LogService.Error("dockSite.ToolWindows have duplicate tool name: '"+ tw.Name + "'");
                        return false;
                    }

                    toolWindows.Add(tw.Name);
                }
            }
            catch (Exception ex)
            {
                LogService.Error($"Fail to verify ToolWindows: ",ex);
                return false;
            }

            try
            {
                foreach (string tool in toolWinTitles)
                {
                    // Title.Contains throws if a title is null; the catch then reports the layout
                    // as invalid.
                    if (!dockSite.ToolWindows.Any(p => p.Title.Contains(tool)))
                    {
                        LogService.Error("ToolWindow with Title '" + tool + "' is missing.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error($"Fail to verify ToolWindows. ", ex);
                return false;
            }

            return true;
        }

        private void ShowFullScreenView()
        {
            // Minimizing the ribbon is how full screen is done; the CanExecute pair keeps only the
            // opposite command enabled.
            _viewRibbon.IsMinimized = true;
        }

        private bool CanShowFullScreenView()
        {
            return _viewRibbon.IsMinimized == false;
        }

        private void ShowNormalScreenView()
        {
            _viewRibbon.IsMinimized = false;
        }

        private bool CanShowNormalScreenView()
        {
            return _viewRibbon.IsMinimized;
        }
        
        private void ShowNormalBrowseWindow()
        {
            ShowDockedItemContainerOrWindow("BrowseToolWindow");
        }

        private bool CanShowNormalBrowseWindow()
        {
            return CanShowDockedItemContainerOrWindow("BrowseToolWindow");
        }

        private void ShowFloatingBrowseWindow()
        {
            ShowFloatingItemContainerOrWindow("BrowseToolWindow");
        }

        private bool CanShowFloatingBrowseWindow()
        {
            return CanShowFloatingItemContainerOrWindow();
        }

        /// <summary>
        /// Dock it
        /// </summary>
        private void ShowDockedBrowseWindow()
        {
            ShowDockedItemContainerOrWindow("BrowseToolWindow");
        }

        private bool CanShowDockedBrowseWindow()
        {
            return CanShowDockedItemContainerOrWindow("BrowseToolWindow");
        }
        
        private void HideBrowseWindow()
        {
            HideItemContainerOrWindow("BrowseToolWindow");
        }

        private bool CanHideBrowseWindow()
        {
            return CanHideItemContainerOrWindow();
        }

        private void ShowNormalOutputContainer()
        {
            ShowDockedItemContainerOrWindow("OutputToolWindow");
        }

        private bool CanShowNormalOutputContainer()
        {
            return CanShowDockedItemContainerOrWindow("OutputToolWindow");
        }

        private void ShowFloatingOutputContainer()
        {
            ShowFloatingItemContainerOrWindow("OutputToolWindow");
        }

        private bool CanShowFloatingOutputContainer()
        {
            return CanShowFloatingItemContainerOrWindow();
        }

        /// <summary>
        /// Dock it
        /// </summary>
        private void ShowDockedOutputContainer()
        {
            ShowDockedItemContainerOrWindow("OutputToolWindow");
        }

        private bool CanShowDockedOutputContainer()
        {
            return CanShowDockedItemContainerOrWindow("OutputToolWindow");
        }

        private void HideOutputContainer()
        {
            HideItemContainerOrWindow("OutputToolWindow");
        }

        private bool CanHideOutputContainer()
        {
            return CanHideItemContainerOrWindow();
        }

        private void ShowNormalPropertyContainer()
        {
            ShowDockedItemContainerOrWindow("PropertyToolWindow");
        }

        private bool CanShowNormalPropertyContainer()
        {
            return CanShowDockedItemContainerOrWindow("PropertyToolWindow");
        }

        /// <summary>
        /// Dock it
        /// </summary>
        private void ShowDockedPropertyContainer()
        {
            ShowDockedItemContainerOrWindow("PropertyToolWindow");
        }

        private bool CanShowDockedPropertyContainer()
        {
            return CanShowDockedItemContainerOrWindow("PropertyToolWindow");
        }

        private void ShowFloatingPropertyContainer()
        {
            ShowFloatingItemContainerOrWindow("PropertyToolWindow");
        }

        private bool CanShowFloatingPropertyContainer()
        {
            return CanShowFloatingItemContainerOrWindow();
        }

        private void HidePropertyContainer()
        {
            HideItemContainerOrWindow("PropertyToolWindow");
        }

        private bool CanHidePropertyContainer()
        {
            return CanHideItemContainerOrWindow();
        }

        private void ShowDockedItemContainerOrWindow(string windowName)
        {
            var toolWindow = ComponentsHelper.GetToolWindowByName(_mainDockSite, windowName);
            var toolWindowContainer = ComponentsHelper.TryGetToolWindowContainer(toolWindow);
            // A window inside a container is docked or auto-hidden together with its whole
            // container. Otherwise only the window itself is affected.
            if (toolWindowContainer != null)
            {
                toolWindowContainer.Dock();
            }
            else
            {
                // Throws if no tool window has this name; both branches expect the lookup to
                // succeed.
                toolWindow.Dock();
            }
        }

        private bool CanShowDockedItemContainerOrWindow(string windowName)
        {
            var toolWindow = ComponentsHelper.GetToolWindowByName(_mainDockSite, windowName);
            var toolWindowContainer = ComponentsHelper.TryGetToolWindowContainer(toolWindow);
            bool sizedDocked;
            if (toolWindowContainer != null)
            {
                sizedDocked = toolWindowContainer.State != DockingWindowState.Docked;
            }
            else
            {
                sizedDocked = toolWindow.State != DockingWindowState.Docked;
            }

            // Enabled only when the active window is not docked and the target, or its container,
            // is not docked either. A null active window disables the command.
            return _mainDockSite.ActiveWindow != null && _mainDockSite.ActiveWindow.State != DockingWindowState.Docked && sizedDocked;
        }

        private void ShowFloatingItemContainerOrWindow(string windowName)
        {
            // A name that is not found is ignored here, unlike the dock and hide paths.
            ComponentsHelper.GetToolWindowByName(_mainDockSite, windowName)?.Float();
        }

        private bool CanShowFloatingItemContainerOrWindow()
        {
            return true;
        }

        private void HideItemContainerOrWindow(string windowName)
        {
            var toolWindow = ComponentsHelper.GetToolWindowByName(_mainDockSite, windowName);
            var toolWindowContainer = ComponentsHelper.TryGetToolWindowContainer(toolWindow);
            if (toolWindowContainer != null)
            {
                toolWindowContainer.AutoHide();
            }
            else
            {
                // With no container the window is closed, not auto-hidden.
                toolWindow.Close();
            }
        }

        private bool CanHideItemContainerOrWindow()
        {
            return true;
        }
    }
}
