/*
 * Drives one results tree container. It listens for selection, analysis, workspace and report
 * messages, rebuilds the tree from the cross section or transverse bulkhead results of the current
 * workspace item, and forwards selections to the last active tree and the results grid. Changing
 * the current item reloads results and closes any relative displacements dialog, while a finished
 * cross section analysis reloads and reopens it for the remembered entry. Two message pairs save
 * and later re-run a node's open command. Dispose drops every subscription and the plugin event
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Messages;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Nauticus.RuleInprocService.Services;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands.RelativeDisplacements;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel
{
	/// <summary>
	/// The View Model for the ResultsTree View.
	/// </summary>
	public class ResultsTreeViewModel : Observable, IResultsTreeViewModel
	{
		readonly ResultsTreeViewPlugin _resultsTreeViewPlugin;
		private readonly string _containerName;
		readonly ResultGridControlViewModel _resultGridControlViewModel;
		private readonly IEventAggregator _eventAggregator;
		private readonly IWorkspaceService _workspaceService;
		private readonly IDockDialogService _dockDialogService;
		private readonly ISelectionAndVisibilityFilters _selectionAndVisibilityFilters;
		private readonly ICrossSectionResultsProvider _crossSectionResultsProvider;
		private readonly ITransverseBulkheadResultsProvider _transverseBulkheadResultsProvider;
		private IWorkspaceItem _currentWorkspaceItem;

		private IResultsTree _resultsTree;
		private IEnumerable<CalculationResult> _currentResults;

		private IEnumerable<ICommand> _ribbonCommands;

		private readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();

		public ResultsTreeViewModel(ResultsTreeViewPlugin resultsTreeViewPlugin,
										  string containerName,
										  ResultGridControlViewModel resultGridControlViewModel,
										  IEventAggregator eventAggregator,
										  IWorkspaceService workspaceService,
										  IDockDialogService dockDialogService,
										  ISelectionAndVisibilityFilters selectionAndVisibilityFilters,
										  ICrossSectionResultsProvider crossSectionResultsProvider,
										  ITransverseBulkheadResultsProvider transverseBulkheadResultsProvider)
		{
			// Checked before anything else because every subscription below and every later
			// publish goes through the aggregator.
			if (eventAggregator == null) throw new NullReferenceException(nameof(eventAggregator));

			_resultsTreeViewPlugin = resultsTreeViewPlugin;
			_containerName = containerName;
			_resultGridControlViewModel = resultGridControlViewModel;
			_eventAggregator = eventAggregator;
			_workspaceService = workspaceService;
			_dockDialogService = dockDialogService;
			_selectionAndVisibilityFilters = selectionAndVisibilityFilters;
			_crossSectionResultsProvider = crossSectionResultsProvider;
			_transverseBulkheadResultsProvider = transverseBulkheadResultsProvider;

			_subscriptionTokens.Add(_eventAggregator.Subscribe<SelectionChanged>(OnSelectionChanged));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<SelectionChanging>(OnSelectionChanging));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<CrossSectionAnalysisCalculating>(OnCrossSectionAnalysisCalculating));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(OnCrossSectionAnalysisCompleted));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<TrvBulkheadAnalysisCompleted>(OnTrvBulkheadAnalysisCompleted));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<SelectedRelativeDisplacementChanged>(OnSelectedRelativeDisplacementChanged));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<WorkspaceChanged>(OnWorkspaceChanged));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnOpenLeaf>(OnGwrnOpenLeaf));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<GwrnRestoreSavedLeaf>(OnGwrnRestoreSavedLeaf));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<IterateSaveOpenLeafMessage>(OnIterateSaveOpenLeaf));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<IterateRestoreSavedLeafMessage>(OnIterateRestoreSavedLeaf));
			
			// Dispose removes this handler again; while attached, the plugin's event holds a
			// reference to this view model.
			_resultsTreeViewPlugin.LastActiveTreeChanged += OnLastActiveTreeChanged;
		}

		public string ContainerName => _containerName;

		/// <summary>
		/// Assigning null to ResultsTree also disposes the previous tree.
		/// </summary>
		private void ClearResultsAndTree()
		{
			CurrentResults = null;
			ResultsTree = null;
		}

		private void OnCrossSectionAnalysisCalculating(CrossSectionAnalysisCalculating obj)
		{
			ClearResultsAndTree();
		}

		/// <summary>
		/// Reloads the tree, then reopens the relative displacements dialog for the remembered
		/// entry unless one is already open. SetSinRelativeDisplacement closes and recreates the
		/// dialog, so skipping it keeps an open dialog intact.
		/// </summary>
		private void OnCrossSectionAnalysisCompleted(CrossSectionAnalysisCompleted crossSectionAnalysisCompleted)
		{
			OnAnalysisCompleted();

			if (_sinRelativeDisplacementDialog?.IsDialogOpen ?? false)
			{
				return;
			}
			SetSinRelativeDisplacement(_sinRelativeDisplacementEntry);
		}

		private void OnTrvBulkheadAnalysisCompleted(TrvBulkheadAnalysisCompleted obj)
		{
			OnAnalysisCompleted();
		}

		/// <summary>
		/// Calls UpdateTree directly rather than through CurrentWorkspaceItem, so the remembered
		/// relative displacement entry is not cleared.
		/// </summary>
		private void OnAnalysisCompleted()
		{
			UpdateTree();
			FocusTree();
		}

		/// <summary>
		/// When the message's item provides view state and the tree has a selected node with an Id,
		/// that Id is stored on the item's current model view.
		/// </summary>
		private void OnSelectionChanging(SelectionChanging selection)
		{
			if (selection.Item is IViewStateProvider viewStateProvider && _resultsTree?.SelectedNode?.Id != null)
			{
				var modelView = viewStateProvider.ViewContext?.GetCurrentModelView();
				if (modelView != null)
				{
					modelView.SelectedNodeIdInResultTree = _resultsTree.SelectedNode.Id;
				}
			}
		}

		private void OnSelectionChanged(SelectionChanged selection)
		{
			UpdateSelection(selection);
		}

		/// <summary>
		/// Callers cannot await this async void method. Without a selection message, the plugin
		/// workspace's selection context supplies the selected objects.
		/// </summary>
		internal async void UpdateSelection(SelectionChanged selection = null)
		{
			// A null workspace passes the cast and returns early; a workspace of any other type
			// makes the cast throw.
			var pluginWorkspace = (PluginWorkspace)_workspaceService.CurrentWorkspace;
			if (pluginWorkspace == null)
			{
				return;
			}

			ICrossSectionPart selectedCrossSectionPart;
			// For a cross section calculation the selected cross section part becomes the current
			// item, and a changed item rebuilds the tree through the setter.
			if (pluginWorkspace.CurrentItemIsCrossSectionCalculation(out selectedCrossSectionPart))
			{
				CurrentWorkspaceItem = selectedCrossSectionPart as IWorkspaceItem;
			}
			else
			{
				CurrentWorkspaceItem = pluginWorkspace.CurrentItem;
			}

			MouseCursor.SetBusyState();

			// Detailed selections arrive as a list of lists. If the grid does not handle them with
			// details and there are exactly two lists, only the first list goes to the last active
			// tree and the grid; other counts are dropped.
			var selectedScantlings = selection?.Selected as List<List<WorkspaceObject>>;
			if (selectedScantlings != null)
			{
				if (!_resultGridControlViewModel.UpdateSelectionWithDetails(selectedScantlings))
				{
					if (selectedScantlings.Count == 2)
					{
						if (LastActiveTree != null)
						{
							await LastActiveTree.OnSelectionChanged(selectedScantlings[0].ToArray(), selection);
						}
						_resultGridControlViewModel.UpdateSelection(selectedScantlings[0]);
					}
				}
			}
			else
			{
				var selectedFromPluginModelSelectionContext =
					pluginWorkspace.SelectionContext.SelectedObjects.OfType<WorkspaceObject>().ToArray();

				if (LastActiveTree != null)
				{
					await LastActiveTree.OnSelectionChanged(selectedFromPluginModelSelectionContext, selection);
				}
				_resultGridControlViewModel.UpdateSelection(selectedFromPluginModelSelectionContext);
			}
		}

		/// <summary>
		/// Chooses which tree receives selections: this container's own tree when it was last
		/// active, or the relative displacements dialog's tree when that was. Otherwise it is null
		/// and only the grid is updated.
		/// </summary>
		private IResultsTree LastActiveTree
		{
			get
			{
				if (_resultsTreeViewPlugin.LastActiveTreeName == _containerName)
				{
					return ResultsTree;
				}

				if (_resultsTreeViewPlugin.LastActiveTreeName == ResultsTreeViewPlugin.RelativeDisplacementsTreeName)
				{
					return _sinRelativeDisplacementDialog?.ResultsTree;
				}

				return null;
			}
		}

		private SinRelativeDisplacementEntry _sinRelativeDisplacementEntry;
		private OpenRelativeDisplacementsDialog _sinRelativeDisplacementDialog;

		public IWorkspaceItem CurrentWorkspaceItem
		{
			get
			{
				return _currentWorkspaceItem;
			}
			set
			{
				// Only a real change reloads results and closes the relative displacements dialog;
				// reassigning the same item does nothing.
				if (_currentWorkspaceItem != value)
				{
					_currentWorkspaceItem = value;
					UpdateTree();
					SetSinRelativeDisplacement(null);
				}
			}
		}

		public IEnumerable<CalculationResult> CurrentResults
		{
			get { return _currentResults; }
			set
			{
				_currentResults = value;
				RaisePropertyChanged("CurrentResults");
			}
		}

		/// <summary>
		/// Only closing a workspace clears the tree; other workspace actions leave it as is.
		/// </summary>
		private void OnWorkspaceChanged(WorkspaceChanged workspaceChanged)
		{
			if (workspaceChanged.Action == WorkspaceChangeAction.Closed)
			{
				ClearResultsAndTree();
			}
		}

		private void OnSelectedRelativeDisplacementChanged(SelectedRelativeDisplacementChanged selectedRelativeDisplacementChanged)
		{
			SetSinRelativeDisplacement(selectedRelativeDisplacementChanged.RelativeDisplacement as SinRelativeDisplacementEntry);
		}

		/// <summary>
		/// Always closes and forgets the current dialog first, so at most one exists, and a null
		/// entry stops there. Otherwise a dialog is built for the current item as a
		/// CrossSectionPart, which is null for other types. The results grid window is then
		/// activated and the dialog docks on the right.
		/// </summary>
		private void SetSinRelativeDisplacement(SinRelativeDisplacementEntry sinRelativeDisplacementEntry)
		{
			_sinRelativeDisplacementEntry = sinRelativeDisplacementEntry;

			_sinRelativeDisplacementDialog?.CloseDialog();
			_sinRelativeDisplacementDialog = null;

			if (_sinRelativeDisplacementEntry == null)
			{
				return;
			}

			_sinRelativeDisplacementDialog = new OpenRelativeDisplacementsDialog(
				ResultsTreeViewPlugin.RelativeDisplacementsTreeName,
				CurrentWorkspaceItem as CrossSectionPart, _sinRelativeDisplacementEntry, _workspaceService, _eventAggregator);

			_dockDialogService.ActivateWindowByName(ResultsTreeViewPlugin.ResultsGridName, false);
			_sinRelativeDisplacementDialog.OpenDockedDialog(ActiproSoftware.Windows.Controls.Side.Right);
		}

		/// <summary>
		/// Re-runs the open command of the newly active tree's selected node so plots and tables
		/// match that tree.
		/// </summary>
		private void OnLastActiveTreeChanged()
		{
			LastActiveTree?.SelectedNode?.OpenCommand?.Execute(null);
		}

		/// <summary>
		/// Resets the grid with OpenResultsTable(null, null), loads results, then rebuilds the
		/// tree. This order matters because GetResultsTree reads CurrentResults.
		/// </summary>
		private void UpdateTree()
        {
			ResultsTreeViewPlugin.GridViewModel.OpenResultsTable(null, null);

			// Items whose Category begins with "Trans" use the transverse bulkhead provider; any
			// other item, including a null one, goes to the cross section provider.
			if (CurrentWorkspaceItem != null && CurrentWorkspaceItem.Category.StartsWith("Trans"))
            {
				CurrentResults = _transverseBulkheadResultsProvider.GetTransverseBulkheadResultsFor(CurrentWorkspaceItem);
			}
            else
            {
				CurrentResults = _crossSectionResultsProvider.GetCrossSectionResultsFor(CurrentWorkspaceItem);
			}

			ResultsTree = GetResultsTree();
		}

		/// <summary>
		/// No results means no tree; otherwise the results are copied into a list before the tree
		/// is built.
		/// </summary>
		private ResultsTree GetResultsTree()
		{
			if (CurrentResults == null)
			{
				return null;
			}
			return new ResultsTree(CurrentResults.ToList(), _selectionAndVisibilityFilters);
		}

		private void FocusTree()
        {
			_dockDialogService.BeginActivate(_containerName, true);
		}

		public IResultsTree ResultsTree
		{
			get { return _resultsTree; }
			// The old tree is disposed first, so a replaced tree must not be used afterwards;
			// ribbon commands then follow the new tree.
			set
			{
				(_resultsTree as IDisposable)?.Dispose();
				_resultsTree = value;
				RibbonCommands = _resultsTree?.RibbonCommands;
				RaisePropertyChanged("ResultsTree");
				if (_resultsTree != null)
				{
					// The task is not awaited, so the setter returns before report content is
					// filled and GwrnResultsTreeUpdated is published.
					UpdateReportContentAsync(_resultsTree);
				}
			}
		}

		/// <summary>
		/// Only a concrete ResultsTree is awaited until loaded; other IResultsTree types fill
		/// report content immediately.
		/// </summary>
		private async Task UpdateReportContentAsync(IResultsTree resultsTree)
		{
			if (resultsTree is ResultsTree resultsTree2)
			{
				await resultsTree2.WaitForTreeToLoadAsync();
			}
			resultsTree.FillReportContent();
			_eventAggregator.Publish(new GwrnResultsTreeUpdated());
		}

		public IEnumerable<ICommand> RibbonCommands
        {
			get { return _ribbonCommands; }
			set
			{
				_ribbonCommands = value;
				RaisePropertyChanged("RibbonCommands");
			}
		}

        /// <summary>
        /// Unsubscribes every message token and detaches from the plugin; the current tree is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
			foreach (var subscriptionToken in _subscriptionTokens)
            {
				_eventAggregator.Unsubscribe(subscriptionToken);
            }

			_resultsTreeViewPlugin.LastActiveTreeChanged -= OnLastActiveTreeChanged;
		}

		#region GetWithReportCloseCutReports


		/// <summary>
		/// True while an open command saved by the first GwrnOpenLeaf waits to be restored, so
		/// later leaves do not overwrite it.
		/// </summary>
		private bool _nodeSaved = false;

		private ICommand _openCommand;
		private string _selectedNodeName;
		private string _selectedNodeParentName;
		/// <summary>
		/// Saves the selected node's open command once per save/restore cycle, or the first
		/// top-level node's command when nothing is selected. Every message then executes its own
		/// open command and publishes GwrnOpenedLeaf with the same leaf index.
		/// </summary>
		private void OnGwrnOpenLeaf(GwrnOpenLeaf gwrnOpenLeaf)
		{
			if (!_nodeSaved)
			{
				if (ResultsTree?.SelectedNode == null)
				{
					_openCommand = ResultsTree?.TreeNodes?.FirstOrDefault()?.OpenCommand;
				}
				else
				{
					_openCommand = ResultsTree.SelectedNode.OpenCommand;
				}
				_nodeSaved = true;
			}

			gwrnOpenLeaf.OpenCommand.Execute(null);
			_eventAggregator.Publish(new GwrnOpenedLeaf(gwrnOpenLeaf.LeafIndex));
		}

		/// <summary>
		/// Re-runs the saved command, if any, and re-arms saving for the next GwrnOpenLeaf.
		/// </summary>
		private void OnGwrnRestoreSavedLeaf(GwrnRestoreSavedLeaf obj)
		{
			// restore the previously opened leaf
			_openCommand?.Execute(null);
			_nodeSaved = false;
		}
		#endregion GetWithReportCloseCutReports

		#region for Iteration
		private ICommand _saveOpenLeaveCommand = null;
		/// <summary>
		/// With a node selected, stores its open command. For a ScantlingResultNode it also stores
		/// the result type name and parent name; both stay empty for other nodes, so no reselection
		/// happens later.
		/// </summary>
		private void OnIterateSaveOpenLeaf(IterateSaveOpenLeafMessage obj)
		{
			if (ResultsTree?.SelectedNode != null)
			{
				_saveOpenLeaveCommand = ResultsTree.SelectedNode.OpenCommand;
				_selectedNodeName = "";
				_selectedNodeParentName = "";
				if (ResultsTree.SelectedNode is ScantlingResultNode selectedScantlingResultNode)
				{
					_selectedNodeName = selectedScantlingResultNode.GetResultTypeName();
				}
				if (ResultsTree.SelectedNode is ScantlingResultNode scantlingResultNode)
				{
					_selectedNodeParentName = scantlingResultNode.Parent.Name;
				}
			}
		}

		/// <summary>
		/// Runs the stored command and makes it the command GwrnRestoreSavedLeaf would re-run. It
		/// reselects the scantling node by name and parent name when both were stored, then clears
		/// the stored command so a second restore does nothing.
		/// </summary>
		private void OnIterateRestoreSavedLeaf(IterateRestoreSavedLeafMessage obj)
		{
			// restore in the next iteration step the previously opened leaf
			if (_saveOpenLeaveCommand != null)
			{
				_saveOpenLeaveCommand?.Execute(null);
				_openCommand = _saveOpenLeaveCommand;
				//select the saved node in next iteration step
				if (!string.IsNullOrEmpty(_selectedNodeName) && !string.IsNullOrEmpty(_selectedNodeParentName))
				{
					ResultsTree.SelectScantlingResultNode(_selectedNodeName, _selectedNodeParentName);
				}
				_selectedNodeName = "";
				_saveOpenLeaveCommand = null;
			}
		}
		#endregion for iteration
	}
}
