/*
 * Registers an import-diagnostics results grid and results tree as GUI tabs in a plugin host, and
 * keeps their two docked windows activated as a pair. Initialize resolves services and builds one
 * grid view model. It then builds a tree view model that receives that grid view model and this
 * plugin, and wraps each view model in a control placed in the output pane or property tabs. When
 * the dock service reports a window change, DockDialogServiceOnWindowChanged makes results
 * selectable and visible, activates the partner window and records the tree name. Initialize must
 * run first, because the handler uses the fields it assigns.
 */
using System.Collections.Generic;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.View;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin
{
    public class ImportResultsTreeViewPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        /// <summary>
        /// Both names are passed to the view-model constructors and are compared with window names
        /// in DockDialogServiceOnWindowChanged, so the two uses must stay in step.
        /// </summary>
        public static string ResultsGridName = "ImportDiagnostics";
        public static string ResultsTreeName = "ImportDiagnosticsTree";
        /// <summary>
        /// Static, so each call to Initialize that builds tabs replaces the view model seen by
        /// every caller.
        /// </summary>
        public static ImportResultGridControlViewModel GridViewModel { get; private set; }

        private string _lastActiveTreeName = ResultsTreeName;
        public string LastActiveTreeName
        {
            get { return _lastActiveTreeName; }
            private set
            {
                // Raising the event only on a real change means repeated activations of the same
                // tree do not notify subscribers.
                if (_lastActiveTreeName == value) return;
                _lastActiveTreeName = value;
                // fire event
                LastActiveTreeChanged();
            }
        }

        /// <summary>
        /// Starting with an empty delegate lets the setter invoke the event without a null check
        /// when nothing has subscribed.
        /// </summary>
        public event LastActiveTreeChangedDelegate LastActiveTreeChanged = delegate { };

        private ISelectionAndVisibilityFilters _selectionAndVisibilityFilters;
        private IDockDialogService _dockDialogService;
        private ImportResultsTreeViewModel _resultsTreeViewModel;

        public void Initialize(IContainerFacade container)
        {
            // In silent mode no services are resolved and no tabs are built: the filters, dock
            // service and tree view model stay null, and no WindowChanged handler is attached.
            if (!PluginServiceConfig.RunSilent)
            {
                _selectionAndVisibilityFilters = ServiceContainer.Current.Resolve<ISelectionAndVisibilityFiltersService>();
                _dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
                _dockDialogService.WindowChanged += DockDialogServiceOnWindowChanged;
                var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

                if (!PluginServiceConfig.RunSilent)
                {
                    GridViewModel = new ImportResultGridControlViewModel(ResultsGridName, eventAggregator, workspaceService);
                    OutputPaneTabs = new List<IUserControl> { new ImportResultsGridControl(GridViewModel) };
                    // The tree view model gets this plugin, which exposes LastActiveTreeName and
                    // its change event, and the shared grid view model.
                    _resultsTreeViewModel = new ImportResultsTreeViewModel(this, ResultsTreeName, GridViewModel,
                        eventAggregator, workspaceService, _dockDialogService, _selectionAndVisibilityFilters,
                        new ImportDiagnosticsResultsProvider());
                    PropertyTabs = new List<IUserControl> { new ImportResultsTreeControl(_resultsTreeViewModel) };
                }
            }

            //Following controls not needed by this plugin, assign null to avoid getting default empty tabs in GUI

            PropertyControlEntries = null;
            RibbonControl = null;
            MainView = null;
            EditView = null;
            EditViewEntries = null;
            OptionsControlEntries = null;

        }

        private void DockDialogServiceOnWindowChanged(object sender, WindowChangedEventArgs windowChanged)
        {
            // If activating the partner window raises another change, the OldName checks end the
            // chain. For example, opening the tree from another window activates the grid; a
            // change from tree to grid then has OldName equal to LastActiveTreeName, so nothing
            // more is activated.
            if (windowChanged.NewName == ResultsTreeName || windowChanged.NewName == ResultsGridName)
            {
                if (!_selectionAndVisibilityFilters.ResultsSelectable)
                {
                    _selectionAndVisibilityFilters.ResultsSelectable = true;
                    // When selection is switched back on, the tree view model is asked to update
                    // its selection, passing null.
                    _resultsTreeViewModel.UpdateSelection(null);
                }

                _selectionAndVisibilityFilters.ResultsVisible = true;

                if (windowChanged.NewName == ResultsTreeName && windowChanged.OldName != ResultsGridName)
                {
                    var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
                    var cw = workspaceService.CurrentWorkspace;
                    _dockDialogService.ActivateWindowByName(ResultsGridName, false);
                }
                else if (windowChanged.NewName == ResultsGridName && windowChanged.OldName != LastActiveTreeName)
                {
                    _dockDialogService.ActivateWindowByName(LastActiveTreeName, false);
                }
            }
            // This runs for every window change, independent of the check above, so only
            // activating the tree updates the last active name.
            if (windowChanged.NewName == ResultsTreeName)
                LastActiveTreeName = windowChanged.NewName;
        }

        public void InitializeSession()
        {
        }

        public string Name { get { return "ImportDiagnosticsView"; } }
        /// <summary>
        /// Despite its name, this returns the file location of the assembly.
        /// </summary>
        public string AssemblyName { get { return GetType().Assembly.Location; } }
        public string FullTypeName { get { return GetType().FullName; } }

        public IUserControl RibbonControl { get; private set; }
        public IUserControl MainView { get; private set; }
        public IList<IUserControl> PropertyTabs { get; private set; }
        public IList<IControlEntry> PropertyControlEntries { get; private set; }
        public IUserControl EditView { get; private set; }
        public IList<IControlEntry> EditViewEntries { get; private set; }
        public IList<IUserControl> OutputPaneTabs { get; private set; }
        public IList<IControlEntry> OptionsControlEntries { get; private set; }
    }
}
