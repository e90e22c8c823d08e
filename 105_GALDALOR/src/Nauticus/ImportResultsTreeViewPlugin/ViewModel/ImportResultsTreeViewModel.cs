/*
 * A view model for one named docked container that shows the import diagnosis tree for the current
 * workspace item. The constructor subscribes to aggregator events and to the plugin's
 * last-active-tree event, and Dispose removes both. An import starting or a workspace opening
 * clears the results, the tree, the open grid table and the provider's diagnostics. A completed
 * import or a change of workspace item rebuilds the tree from the provider, and an import
 * completion also activates the container. Selections of geometry parts in the 3D view are passed
 * on to the grid view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Services;

using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel
{
    public class ImportResultsTreeViewModel : Observable, IImportResultsTreeViewModel, IDisposable
    {
        private readonly ImportResultsTreeViewPlugin _resultsTreeViewPlugin;
        private readonly string _containerName;
        private readonly ImportResultGridControlViewModel _importResultGridControlViewModel;
		private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService;
        private readonly IDockDialogService _dockDialogService;
        private readonly ISelectionAndVisibilityFilters _selectionAndVisibilityFilters;
        private readonly IImportDiagnosticsResultsProvider _importResultsProvider;

        private IWorkspaceItem _currentWorkspaceItem;
        private IImportResultsTree _importResultsTree;
        private readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();
        private IEnumerable<ImportDiagnosis> _currentResults;
        
        private IEnumerable<ICommand> _ribbonCommands;
        private bool _nodeSaved = false;
        private ICommand _openCommand;
        private string _selectedNodeName;
        private string _selectedNodeParentName;
        private ICommand _saveOpenLeaveCommand;

        public ImportResultsTreeViewModel(ImportResultsTreeViewPlugin resultsTreeViewPlugin, string containerName,
            ImportResultGridControlViewModel importResultGridControlViewModel,
            IEventAggregator eventAggregator,
            IWorkspaceService workspaceService, IDockDialogService dockDialogService,
            ISelectionAndVisibilityFilters selectionAndVisibilityFilters,
            IImportDiagnosticsResultsProvider importResultsProvider)
        {
            // Only the aggregator is checked, because the subscriptions below need it; other
            // dependencies may be null here.
            if (eventAggregator == null)
                throw new NullReferenceException("eventAggregator");

            _resultsTreeViewPlugin = resultsTreeViewPlugin;
            _containerName = containerName;
            _importResultGridControlViewModel = importResultGridControlViewModel;
			this._eventAggregator = eventAggregator;
            _workspaceService = workspaceService;
            _dockDialogService = dockDialogService;
            _selectionAndVisibilityFilters = selectionAndVisibilityFilters;
            _importResultsProvider = importResultsProvider;

            // Tokens are kept so Dispose can unsubscribe each one.
            _subscriptionTokens.Add(_eventAggregator.Subscribe<SelectionChanged>(this.OnSelectionChanged)); 
            _subscriptionTokens.Add(_eventAggregator.Subscribe<SelectionChanging>(this.OnSelectionChanging));
            _subscriptionTokens.Add(_eventAggregator.Subscribe<ImportModelIsImporting>(this.OnImportModelIsImporting));
            _subscriptionTokens.Add(_eventAggregator.Subscribe<ImportModelCompleted>(this.OnImportModelCompleted));
            _subscriptionTokens.Add(_eventAggregator.Subscribe<WorkspaceChanged>(OnWorkspaceChanged));

            _resultsTreeViewPlugin.LastActiveTreeChanged += OnLastActiveTreeChanged;
        }

        public string ContainerName => _containerName;

        /// <summary>
        /// The results are cleared first, then the tree, whose setter disposes the old tree and
        /// clears the ribbon commands. The grid table and provider state are cleared last. The
        /// provider is cleared for whatever item is current at that moment.
        /// </summary>
        private void ClearResultsAndTree()
        {
            CurrentResults = null;
            ImportResultsTree = null;
            _importResultGridControlViewModel?.CloseResultsTable();
            _importResultsProvider?.ClearAllImportDiagnosticsFor(CurrentWorkspaceItem);
        }

        private void OnImportModelIsImporting(ImportModelIsImporting obj)
        {
            ClearResultsAndTree();
        }

        private void OnImportModelCompleted(ImportModelCompleted importModelCompleted)
        {
            OnAnalysisCompleted();
        }
        private void OnAnalysisCompleted()
        {
            UpdateTree();
            FocusTree();
        }

        private void OnSelectionChanging(SelectionChanging selection)
        {
            // Runs before the selection moves. It stores the selected tree node's id in the
            // current model view of the item being left, and only does so when that item provides
            // view state and a node with an id is selected.
            if (selection.Item is IViewStateProvider pro)
            {
                if (_importResultsTree?.SelectedNode?.Id != null)
                {
                    ModelView modelView = pro.ViewContext?.GetCurrentModelView();
                    if (modelView != null)
                        modelView.SelectedNodeIdInResultTree = _importResultsTree.SelectedNode.Id;
                }                
            }
        }
        
        private void OnSelectionChanged(SelectionChanged selection)
        {
            UpdateSelection(selection);
        }

        private void OnLastActiveTreeChanged()
        {
            // Only the instance whose container was last active gets a tree from LastActiveTree,
            // so only that tree reopens its selected node.
            LastActiveTree?.SelectedNode?.OpenCommand?.Execute(null);
        }
        
        private void OnGwrnOpenLeaf(GwrnOpenLeaf gwrnOpenLeaf)
        {
            if (!_nodeSaved)
            {
                _openCommand = ImportResultsTree.SelectedNode.OpenCommand;
                _nodeSaved = true;
            }

            gwrnOpenLeaf.OpenCommand.Execute(null);
            _eventAggregator.Publish(new GwrnOpenedLeaf(gwrnOpenLeaf.LeafIndex));
        }

        private void OnGwrnRestoreSavedLeaf(GwrnRestoreSavedLeaf obj)
        {
            _openCommand?.Execute(null);
            _nodeSaved = false;
        }

        internal async void UpdateSelection(SelectionChanged selection = null)
        {
            PluginWorkspace plugin = (PluginWorkspace)_workspaceService.CurrentWorkspace;
            if (plugin == null)
            {
                return;
            }

            // Setting the item goes through the setter, which rebuilds the tree if the item
            // changed. This happens even when the method returns at the next check.
            CurrentWorkspaceItem = plugin.CurrentItem;

            MouseCursor.SetBusyState();
            
            // A null argument only syncs the workspace item. Events sent by this view model are
            // ignored so it does not react to its own selection.
            if (selection == null || selection.Sender == this)
            {
                return;
            }
            

            // Only selections of geometry part concepts made in the 3D view reach the grid, and
            // only when the selection is a List<object>.
            if (selection.Sender is GALDALOR.Commons.SurfaceGeometry.ViewModels.View3D && selection.Item is GALDALOR.Commons.SurfaceGeometry.Interfaces.IGeometryPartConcept)
            {
                if (selection.Selected is List<object> selectedList)
                {
                    // The grid's detailed-results state decides which update path receives the
                    // list.
                    if (!_importResultGridControlViewModel.IsDetailedResultsAvailable)
                    {
                        _importResultGridControlViewModel.UpdateSelection(selectedList);
                    }
                    else
                    {
                        _importResultGridControlViewModel.UpdateSelectionWithDetails(selectedList);
                    }
                }
            }
        }
        
        private IImportResultsTree LastActiveTree
        {
            get
            {
                // The names are compared exactly; null means another container was active last.
                return _resultsTreeViewPlugin.LastActiveTreeName == _containerName ? ImportResultsTree : null;
            }
        }
        public IWorkspaceItem CurrentWorkspaceItem
        {
            get { return _currentWorkspaceItem; }
            set
            {
                // Setting the same item again is a no-op and avoids a needless rebuild.
                if (_currentWorkspaceItem == value)
                    return;

                _currentWorkspaceItem = value;
                UpdateTree();
            }
        }
        public IEnumerable<ImportDiagnosis> CurrentResults
        {
            get { return _currentResults; }
            set
            {
                _currentResults = value;
                RaisePropertyChanged(nameof(CurrentResults));
            }
        }
                
        private void OnWorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // Only opening a workspace clears; other change actions are ignored.
            if (workspaceChanged.Action != WorkspaceChangeAction.Open)
                return;

            ClearResultsAndTree();
        }

        private void UpdateTree()
        {            
            // The provider is queried again on every update, so the tree always reflects its
            // current diagnoses for the item.
            CurrentResults = _importResultsProvider.GetImportDiagnosisObjectsFor(CurrentWorkspaceItem);
            ImportResultsTree = GetResultsTree();
        }

        private ImportResultsTree GetResultsTree()
        {
            // No results gives a null tree. ToList copies the sequence so the tree does not
            // enumerate the provider's result again.
            if (CurrentResults == null)
                return null;
            return new ImportResultsTree(CurrentResults.ToList(), _selectionAndVisibilityFilters);
        }

        private void FocusTree()
        {
            _dockDialogService.BeginActivate(_containerName, true);
        }

        public IImportResultsTree ImportResultsTree
        {
            get
            {
                return _importResultsTree;
            }
            set
            {
                (_importResultsTree as IDisposable)?.Dispose();
                _importResultsTree = value;
                RibbonCommands = _importResultsTree?.RibbonCommands;
                RaisePropertyChanged(nameof(ImportResultsTree));
            }
        }

        public IEnumerable<ICommand> RibbonCommands
        {
            get { return _ribbonCommands; }
            set
            {
                _ribbonCommands = value;
                RaisePropertyChanged(nameof(RibbonCommands));
            }
        }

        /// <summary>
        /// Frees event subscriptions.
        /// </summary>
        public void Dispose()
        {
            // Each stored token is unsubscribed, and the plugin event handler is removed so the
            // plugin no longer references this instance.
            foreach (SubscriptionToken token in _subscriptionTokens)
            {
                _eventAggregator.Unsubscribe(token);
            }
            _resultsTreeViewPlugin.LastActiveTreeChanged -= OnLastActiveTreeChanged;
        }
    }
}
