/*
 * Hosts the main window of a section-properties program: a ribbon, a dock site with document
 * windows for each category's main views, a property tool-window container and an output container
 * holding the Messages window. Construction resolves shared services and starts an asynchronous
 * startup that loads plugin components and then publishes a first CategoryChanged. The handlers
 * for category, selection, message and workspace events rebuild the ribbon and tool windows, swap
 * main views, tint the Messages tab and update the window title. Keyboard handlers map key chords
 * to undo, redo and tool commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using GeneralCrossSectionApplicationMenuPlugin;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.UserControls;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;

#pragma warning disable 0618

namespace MELVENIX.GeneralCrossSectionApp
{
    /// <summary>
    /// Interaction logic for MainDockingViewControl.xaml
    /// </summary>
    public partial class MainDockingViewControl
    {
        /// <summary>
        /// Shared message bus; InitializeControl subscribes the handlers below to it, and it also
        /// carries the CategoryChanged that starts the first category.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Concrete plugin service; its current category and workspace drive every ribbon, view and
        /// tool-window rebuild in this control.
        /// </summary>
        private readonly PluginService _pluginService;
        private readonly MainViewModel _mainViewModel;
        /// <summary>
        /// Set in CategoryChanged to the category whose main views were just placed.
        /// </summary>
        private PluginCategory _currentPluginCategory;

        public MainDockingViewControl()
        {
            InitializeComponent();

            // Services are resolved before InitializeControl runs, because that method subscribes
            // to the aggregator and reads the plugin service.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            DataContext = _mainViewModel = new MainViewModel(ServiceContainer.Current.Resolve<IUndoRedoService>());
            
            // Not awaited: the constructor returns once component loading first yields, and the
            // rest of startup continues later on the UI thread.
            InitializeControl();
        }

        /// <summary>
        /// Runs as async void, so every exception is caught and logged here; nothing reaches the
        /// caller. Order matters: subscriptions and common components come before plugin loading,
        /// and the initial CategoryChanged is published last, once components are marked loaded and
        /// the dialog service knows the dock site.
        /// </summary>
        private async void InitializeControl()
        {
            try
            {
                // With any other program name, startup stops here and the Messages window is not
                // selected, since the return skips the last line.
                if (PluginWorkspace.ActiveProgramName != "Section Properties")
                {
                    Console.WriteLine("Not able to start program, program name not set correctly");
                    return;
                }

                PluginServiceConfig.FileName = System.Configuration.ConfigurationManager.AppSettings.Get("PluginConfigFile");

                // A failure while reading the version is only logged, so the rest of startup still
                // runs.
                try
                {
                    Version version;
                    var versionText = ApplicationMenuPlugin.GetVersionText(out version);
                    MainStatusBar.Content = versionText;
                    // When the minor version is below 31, the status bar is painted firebrick.
                    if (version.Minor < 31)
                    {
                        MainStatusBar.Background = Brushes.Firebrick;
                    }   
                }
                catch (Exception x)
                {
                    LogService.Error(x);
                }

                // Subscribing before components load and before the first publish means the
                // initial CategoryChanged below reaches CategoryChanged in this class.
                _eventAggregator.Subscribe<CategoryChanged>(CategoryChanged);
                _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _eventAggregator.Subscribe<SelectionChanging>(SelectionChanging);
                _eventAggregator.Subscribe<MessagesListChanged>(MessagesListChanged);
                _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);  

                mainRibbon.IsQuickAccessToolBarCustomizeButtonVisible = false;
                mainRibbon.IsQuickAccessToolBarCustomizationEnabled = false;

                // Each common item is cloned rather than added as it is, because a WPF element can
                // have only one parent.
                foreach (var item in mainRibbon.QuickAccessToolBarCommonItems)
                {
                    var clone = CloneService.CreateClone(item as DependencyObject);
                    mainRibbon.QuickAccessToolBarItems.Add(clone as UIElement);
                }

                // Common components are registered in the config first, so the common category's
                // GUI update can include them.
                LoadCommonComponents();
                ComponentsHelper.UpdateCommonCategoryGui(mainRibbon);

#pragma warning disable 618
                await ComponentsHelper.LoadComponentsAsync();
#pragma warning restore 618
                // Components are initialized only after the asynchronous load has finished, and
                // the workspace is then flagged as loaded.
                ComponentsHelper.InitializeComponents();

                PluginWorkspace.SetComponentsLoaded();

                // Closed document windows stay registered with the dock site, so FindView can find
                // them later and SetMainView can reuse them.
                dockSite.AreDocumentWindowsDestroyedOnClose = false;

                var dockDialogSvc = (DockDialogService)ServiceContainer.Current.Resolve<IDockDialogService>();
                dockDialogSvc.DockSite = dockSite;

                // Publishing this event runs CategoryChanged in this class, which builds the
                // ribbon and main views for the first category.
                ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new CategoryChanged
                {
                    CategoryName = "GeneralCrossSections"
                });
            }
            catch (Exception exception)
            {
                LogService.Error(exception);
            }

            // Reached after normal completion and after a caught exception, but not after the
            // early return on a wrong program name.
            MessagesToolWindow.IsSelected = true;
        }

        /// <summary>
        /// Loads the plugin config and stores it in the static PluginServiceConfig.Config. The
        /// application-menu entry gets its Type set directly from the referenced assembly instead
        /// of being looked up by name. With a null config, nothing is updated.
        /// </summary>
        private static void LoadCommonComponents()
        {
            var config = (ServiceContainer.Current.Resolve<IPluginService>() as PluginService)?.OpenConfig();
            PluginServiceConfig.Config = config;
            var commonComp = config?.CommonCategory.ComponentTypes.FirstOrDefault(t => t.FullTypeName == "GeneralCrossSectionApplicationMenuPlugin.ApplicationMenuPlugin");
            if (commonComp != null)
            {
                commonComp.Type = typeof(ApplicationMenuPlugin);
            }

            config?.UpdateCommonComponents(config.TypeDictionary);
        }

        public async Task StoreWindowLayout()
        {
        }

        public void LoadWindowLayout()
        {
        }

        /// <summary>
        /// Works on a snapshot array because closing a window can change the DocumentWindows
        /// collection. Windows that are already closed, or whose CanCloseResolved is false, stay as
        /// they are.
        /// </summary>
        private void CloseDocuments()
        {
            if (tabbedMdiHost?.DockSite != null)
            {
                var docs = workspaceDock.DockSite.DocumentWindows.ToArray();
                foreach (var doc in docs)
                {
                    if (doc.IsOpen)
                    {
                        if (doc.CanCloseResolved)
                        {
                            doc.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift the indexes still to be visited. With tabs
        /// [Home, A, B], index 2 removes B, index 1 removes A, and index 0 keeps Home. The match is
        /// on Label text, not Id.
        /// </summary>
        private static void RemoveAllTabsExceptHomeTab(Ribbon ribbon)
        {
            for (var tabIndex = ribbon.Tabs.Count - 1; tabIndex >= 0; tabIndex--)
            {
                if (ribbon.Tabs[tabIndex].Label != "Home")
                {
                    ribbon.Tabs.RemoveAt(tabIndex);
                }
            }
        }

        /// <summary>
        /// Rebuilds the ribbon in layers: it collapses the current ribbons, then merges a fresh
        /// base ribbon cut down to Home, then the view ribbon bound to the dock site.
        /// Category-specific ribbons come last through UpdateCategoryGui, unless the caller passes
        /// false.
        /// </summary>
        private void RestoreCategoryRibbonBar(bool updateCategoryGui = true)
        {
            ComponentsHelper.CollapseRibbons(mainRibbon);
            var baseRibbon = new RibbonBase().Content as Ribbon;
            RemoveAllTabsExceptHomeTab(baseRibbon);
            ComponentsHelper.MergeRibbon(mainRibbon, baseRibbon);
            var viewRibbon = (Ribbon)new RibbonView(dockSite, mainRibbon).Content;
            ComponentsHelper.MergeRibbon(mainRibbon, viewRibbon);

            if (updateCategoryGui)
            {
                UpdateCategoryGui();
            }
        }

        /// <summary>
        /// The XAML property container is used while it still holds windows. Once it is empty,
        /// PropertyToolWindow may have been docked elsewhere, so its current container is looked up
        /// instead. If no container is found, the method falls back to the XAML container.
        /// </summary>
        private ToolWindowContainer GetPropertyContainer()
        {
            ToolWindowContainer toolWindowContainer;
            if (propertyContainer.Windows.Count > 0)
            {
                toolWindowContainer = propertyContainer;
            }
            else
            {
                toolWindowContainer = ComponentsHelper.TryGetToolWindowContainer(PropertyToolWindow);
                if (toolWindowContainer == null)
                {
                    return propertyContainer;
                }
            }

            return toolWindowContainer;
        }

        /// <summary>
        /// Rebuilds the category's ribbon tabs and property tabs. The container is cleared first,
        /// then each GUI provider of the current category adds its ribbon and tool windows.
        /// </summary>
        private void UpdateCategoryGui()
        {
            var propertyContainerControl = GetPropertyContainer();
            if (propertyContainerControl == null)
            {
                return;
            }

            ClearPropertyContainer(propertyContainerControl);

            var guiProviders = _pluginService.CurrentCategory.GetGuiProviders();
            foreach (var guiProvider in guiProviders)
            {
                var guiControl = guiProvider.RibbonControl as UserControl;
                if (guiControl != null)
                {
                    var ribbon = guiControl.Content as Ribbon;
                    if (ribbon == null)
                    {
                        // A provider whose ribbon content is not a Ribbon is logged and skipped,
                        // and its property tabs are still processed.
                        LogService.Error("RibbonControl content is not instance of Ribbon for " + guiProvider.GetType().Name);
                    }
                    else
                    {
                        // Only a provider's Home tab is merged, so its tabs fold into the main
                        // Home tab.
                        RemoveAllTabsExceptHomeTab(ribbon);
                        ComponentsHelper.MergeRibbon(mainRibbon, ribbon);
                    }
                }

                var windows = guiProvider.PropertyTabs;
                if (windows != null)
                {
                    foreach (var window in windows)
                    {
                        // Tool windows are matched by the property tab's Name within the
                        // container's dock site.
                        var toolWindow = ComponentsHelper.GetToolWindowByName(propertyContainerControl.DockSite, window.Name);
                        if (DoNotShowToolWindow(toolWindow))
                        {
                            continue;
                        }

                        toolWindow.Content = window;
                        // A window that already has a parent is only given new content, because
                        // adding it again would give it a second parent.
                        if (toolWindow.Parent == null)
                        {
                            propertyContainerControl.Windows.Add(toolWindow);
                        }
                    }
                }
            }

            // When more than two tabs are present after merging, the tab with Id HomeTab is
            // selected if it is not already selected.
            if (mainRibbon.Tabs.Count > 2)
            {
                var tab = mainRibbon.Tabs.FirstOrDefault(x => x.Id == "HomeTab");
                if (tab != null && tab != mainRibbon.SelectedTab)
                {
                    mainRibbon.SelectedTab = tab;
                }
            }
        }


        /// <summary>
        /// Only the two import-diagnostics windows can be hidden, and a null window is always
        /// shown. In the Geometry category they are hidden when the current item is not a geometry
        /// part. In any category they are hidden when the current item is a geometry part without
        /// import diagnostics.
        /// </summary>
        private bool DoNotShowToolWindow(ToolWindow toolWindow)
        {
            if ((toolWindow != null && toolWindow.Name == "ImportDiagnosticsTree") || (toolWindow?.Name == "ImportDiagnostics"))
            {
                var workspace = _pluginService.Workspace as PluginWorkspace;
                if (workspace == null)
                {
                    // With no plugin workspace there is no current item to test, so the window is
                    // shown.
                    return false;
                }

                if (_pluginService.CurrentCategory.Category == "Geometry")
                {
                    var geometryPart = workspace.CurrentItem as IGeometryPart;
                    if (geometryPart == null)
                    {
                        return true;
                    }
                }

                var part = workspace.CurrentItem as IGeometryPart;
                if (part != null && !part.HasImportDiagnostics())
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Removes open windows from a snapshot and always keeps PropertyToolWindow. Windows that
        /// are already closed are left in the container.
        /// </summary>
        private void ClearPropertyContainer(ToolWindowContainer propertyContainerControl)
        {
            var windows = propertyContainerControl.Windows.ToArray();
            foreach (var window in windows)
            {
                if (window != PropertyToolWindow)
                {
                    if (window.IsOpen)
                    {
                        propertyContainerControl.Windows.Remove(window);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: documents are closed and the property pane is emptied before the category
        /// switches, and contract providers are connected before the ribbon and views are rebuilt
        /// from the new category. Each of the category's main views gets a document window named
        /// after its tab. Errors go only to the console.
        /// </summary>
        private void CategoryChanged(CategoryChanged categoryChanged)
        {
            try
            {
                CloseDocuments();
                propertiesControl.Content = null;

                _pluginService.SetCurrentCategory(categoryChanged.CategoryName);
                ComponentsHelper.ConnectContractProvidersToClinets();

                var pluginWorkspace = _pluginService.Workspace as PluginWorkspace;
                if (pluginWorkspace == null)
                {
                    // Without a plugin workspace, the ribbon and main views are left unbuilt for
                    // the new category.
                    return;
                }

                RestoreCategoryRibbonBar();

                _currentPluginCategory = _pluginService.CurrentCategory;

                foreach (var mv in _currentPluginCategory.GetMainViewsWithName())
                {
                    var tabName = mv.Value;
                    var mainView = mv.Key as UserControl;
                    SetMainView(tabName, mainView, true);
                }

                // Output windows from the previous category are removed, and only the Messages
                // window is kept.
                var outputContainer = GetOutputContainer();
                ClearOutputContainer(outputContainer);

                // make messages always visible
                MessagesToolWindow.IsSelected = true;

            }
            catch (Exception e)
            {
                Console.WriteLine(@"MainDockingViewControl.CategoryChanged error " + e.Message);
            }
        }

        private void MessagesListChanged(MessagesListChanged changed)
        {
            // The handler may run on another thread, so the update is queued on this control's
            // dispatcher.
            Dispatcher.BeginInvoke((Action) MessagesListChangedDispatched);
        }

        /// <summary>
        /// Tints the Messages tab by the most severe entry in the message log. Errors give
        /// OrangeRed; with ShowSystemErrors off, errors described as "System Error" are ignored.
        /// Example: one System Error plus one warning, with ShowSystemErrors off, gives
        /// Transparent, not Orange, because the error branch wins before warnings are checked.
        /// </summary>
        private void MessagesListChangedDispatched()
        {
            var dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();

            var pluginWorkspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (pluginWorkspace != null && dockDialogService != null)
            {
                if (pluginWorkspace.MessageLog.Exists(x => x.Type == GALDALOR.Common.MessageType.Error))
                {
                    if (PluginWorkspace.ShowSystemErrors)
                    {
                        MessagesToolWindow.TabTintColor = Colors.OrangeRed;    
                    }
                    else if (pluginWorkspace.MessageLog.Exists(x => x.Type == GALDALOR.Common.MessageType.Error && x.Description != "System Error"))
                    {
                        MessagesToolWindow.TabTintColor = Colors.OrangeRed;
                    }
                    else
                    {
                        MessagesToolWindow.TabTintColor = Colors.Transparent;
                    }
                }
                else if (pluginWorkspace.MessageLog.Exists(x => x.Type == GALDALOR.Common.MessageType.Warning))
                {
                    MessagesToolWindow.TabTintColor = Colors.Orange;
                }
                else if (pluginWorkspace.MessageLog.Count > 0)
                {
                    MessagesToolWindow.TabTintColor = Colors.LightBlue;
                }
                else
                {
                    MessagesToolWindow.TabTintColor = Colors.Transparent;
                }

                // The count in the title includes every log entry, hidden system errors as well.
                MessagesToolWindow.Title = @"Messages (" + pluginWorkspace.MessageLog.Count + @")";
            }
            else if (MessagesToolWindow != null)
            {
                MessagesToolWindow.TabTintColor = Colors.Transparent;
                MessagesToolWindow.Title = @"Messages";
            }
        }

        /// <summary>
        /// Uses a snapshot because removing windows changes the Windows collection.
        /// MessagesToolWindow always stays.
        /// </summary>
        private void ClearOutputContainer(ToolWindowContainer theOutputContainer)
        {
            var windows = theOutputContainer.Windows.OfType<ToolWindow>().ToArray();
            foreach (var window in windows)
            {
                if (window == MessagesToolWindow)
                    continue;
                theOutputContainer.Windows.Remove(window);
            }
        }

        /// <summary>
        /// Same lookup as GetPropertyContainer, but it follows MessagesToolWindow in case it was
        /// docked outside the XAML output container.
        /// </summary>
        private ToolWindowContainer GetOutputContainer()
        {
            ToolWindowContainer toolWindowContainer;
            if (outputContainer.Windows.Count > 0)
            {
                toolWindowContainer = outputContainer;
            }
            else
            {
                toolWindowContainer = ComponentsHelper.TryGetToolWindowContainer(MessagesToolWindow);
                if (toolWindowContainer == null)
                {
                    return outputContainer;
                }
            }

            return toolWindowContainer;
        }

        /// <summary>
        /// Reuses a document window with the same title if one exists, otherwise creates one.
        /// Existing windows get their content swapped only when it differs, are made visible, and
        /// are activated only when doActivate is true.
        /// </summary>
        private void SetMainView(string tabName, UserControl mainView, bool doActivate)
        {
            var documentWindow = FindView(tabName);
            if (documentWindow == null)
            {
                // Builds the window key from the title, for example "2D View" becomes "2D_View"
                // and then "_2D_View".
                var key = tabName.Replace(" ", "_");
                if (char.IsDigit(key[0]))
                {
                    // Key must start with a character
                    key = "_" + key;
                }
                // New windows are activated even when doActivate is false.
                new DocumentWindow(dockSite, key, tabName, null, mainView).Activate(false);
            }
            else
            {
                if (!Equals(documentWindow.Content, mainView))
                {
                    documentWindow.Content = mainView;
                }

                if (documentWindow.Visibility != Visibility.Visible)
                {
                    documentWindow.Visibility = Visibility.Visible;
                }
                if (mainView != null)
                {
                    if (mainView.Visibility != Visibility.Visible)
                    {
                        mainView.Visibility = Visibility.Visible;
                    }
                }

                if (doActivate)
                {
                    documentWindow.Activate(false);
                }
            }
        }

        /// <summary>
        /// Runs before the selection moves away from a view-state provider. For each distinct
        /// tool-window container, it records the selected window's title (null when none is
        /// selected). It stores those titles and the non-null selected objects on the current model
        /// view, so that view's layout and selection can be kept.
        /// </summary>
        private void SelectionChanging(SelectionChanging e)
        {
            if (e.Item is IViewStateProvider)
            {
                // store selected tool window for every tool window container
                var toolWindowContainers = new List<ToolWindowContainer>();
                foreach (var window in dockSite.ToolWindows)
                {
                    if (window.ParentContainer != null && !toolWindowContainers.Contains(window.ParentContainer))
                    {
                        toolWindowContainers.Add(window.ParentContainer as ToolWindowContainer);
                    }
                }

                var selectedKeys = new List<string>();
                foreach (var container in toolWindowContainers)
                {
                    var window = container.SelectedToolWindow;
                    selectedKeys.Add(window?.Title);
                }

                var modelView = ((e.Item as IViewStateProvider)?.ViewContext).GetCurrentModelView();
                if (modelView != null)
                {
                    modelView.ActiveToolWindowTitles = selectedKeys;
                    modelView.SelectedObjects = ((PluginWorkspace)_pluginService.Workspace)?.SelectionContext.SelectedObjects.Where(o => o != null).ToList();
                }
            }
        }

        /// <summary>
        /// Reacts only to selections made in the project browser and ignores an empty selection. It
        /// picks the main view for the first selected type, and only when that type differs from
        /// the Type stored in this control's content Tag. The view is shown without being
        /// activated. Errors go only to the console.
        /// </summary>
        private void SelectionChanged(SelectionChanged selectionChanged)
        {
            try
            {
                var view = selectionChanged.Sender as ProjectBrowserControl;
                if (view != null)
                {
                    var workspace = _pluginService.Workspace as PluginWorkspace;
                    if (workspace == null)
                    {
                        return;
                    }
                    if (!workspace.SelectionContext.SelectedObjects.Any())
                    {
                        return;
                    }
                    var orgTypes = SelectionHelper.GetTypesInSelection(workspace.SelectionContext);
                    if (orgTypes.Count > 0)
                    {
                        var t = orgTypes.First();
                        var currentView = Content as UserControl;
                        if (currentView?.Tag == null || (Type)currentView.Tag != t)
                        {
                            var o = _pluginService.CurrentCategory.GetMainView(t, out var name) as UserControl;
                            if (o != null)
                            {
                                SetMainView(name, o, false);
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(@"MainDockingViewControl.SelectionChanged error " + e.Message);
            }
        }

        /// <summary>
        /// Searches the tabbed MDI host's dock site, falling back to the main dock site, and
        /// returns the first window whose title matches exactly, or null.
        /// </summary>
        private DocumentWindow FindView(string title)
        {
            foreach (var documentWindow in ((tabbedMdiHost.DockSite ?? dockSite).DocumentWindows))
            {
                if (documentWindow.Title == title)
                {
                    return documentWindow;
                }
            }

            return null;
        }

        /// <summary>
        /// Chords are read from the live keyboard state instead of e.Key, so several held keys can
        /// be checked together. Handled chords return without calling the base handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || (Keyboard.IsKeyDown(Key.RightAlt)))
            {
                if (Keyboard.IsKeyDown(Key.B))
                {
                    // If the background cannot be switched, the key press falls through to the
                    // chords below.
                    if (_mainViewModel.CanSwitchBackground())
                    {
                        _mainViewModel.SwitchBackground();
                        return;
                    }
                }
            }

            // Must stay ahead of the Ctrl+F check, because this chord also holds LeftCtrl and F
            // and would otherwise open the frame converter. It opens a data-flow diagram for the
            // selected item's data-flow entry.
            if (Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.D) && Keyboard.IsKeyDown(Key.F))
            {
                //Due to pluginservices or sometihng else in the setup, this has to be gotten as such. 
                var workspace = ((ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.CurrentWorkspace as PluginWorkspace);
                var current = workspace?.SelectionContext.Selected as IDataFlowTarget;

                var flow = new DataFlowControl();
                flow.InitDiagram(DataFlowService.Service as DataFlowService, ((IDataFlowObject)current)?.DataFlowEntry as DataFlowEntry);
                flow.Show();
                return;
            }
            // Only the left Ctrl key is checked for these shortcuts.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.H))
            {
                new DepotCommands().HistoryWorkspace();
                return;
            }
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F))
            {
                GlobalCommands.OpenFrameConverter.Execute(this, null);
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Ctrl+Z and Ctrl+Y call undo and redo only when the view model allows them. Only the left
        /// Ctrl key counts, and the event is not marked handled.
        /// </summary>
        private void DockSite_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Z && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                if (_mainViewModel.CanUndo()){
                    _mainViewModel.Undo();
                }
            }
            else if (e.Key == Key.Y && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                if (_mainViewModel.CanRedo())
                {
                    _mainViewModel.Redo();
                }
            }
        }

        /// <summary>
        /// Acts only when the change is a name update that touched the file name; all other
        /// workspace changes are ignored.
        /// </summary>
        private static void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.Action == WorkspaceChangeAction.UpdatingNameOrVesselName && workspaceChanged.ChangeInfo == ChangeIncidents.FileName)
            {
                UpdateDocumentName(workspaceChanged.Workspace);
            }
        }

        /// <summary>
        /// Sets the ribbon window's document name to "VesselId: FileName", or clears it for a null
        /// workspace. If the main window is not a RibbonWindow, nothing changes.
        /// </summary>
        private static void UpdateDocumentName(IWorkspace workspace)
        {
            var window = Application.Current.MainWindow as RibbonWindow;
            if (window != null)
            {
                if (workspace != null)
                {
                    window.DocumentName = workspace.VesselId + ": " + workspace.FileName;
                }
                else
                {
                    window.DocumentName = string.Empty;
                }
            }
        }
    }
}
