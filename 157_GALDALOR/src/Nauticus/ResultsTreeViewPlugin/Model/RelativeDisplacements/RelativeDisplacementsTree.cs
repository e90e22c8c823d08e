/*
 * Presents the relative displacements of one entry as a results tree and keeps that tree in step
 * with the workspace. The constructor subscribes to workspace and calculation events, starts
 * building the tree on a background task behind an async proxy node, and selects that node once
 * loading finishes. Pending displacement changes are written through the results facade on
 * workspace save, before cross-section recalculation, and on disposal. Selection flows both ways:
 * a stiffener selected elsewhere selects the matching tree node. Selecting a stiffener node here
 * updates the workspace selection and publishes SelectionChanged with this tree as sender, which
 * OnSelectionChanged then ignores so the event is not echoed back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements
{
	public class RelativeDisplacementsTree : IResultsTree, IDisposable
	{
		private readonly IWorkspaceService _workspaceService;
		private readonly IEventAggregator _eventAggregator;
		private ITreeNode _selectedNode;
		/// <summary>
		/// Kept so Dispose can unsubscribe both handlers.
		/// </summary>
		private readonly IList<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();

		private readonly TreeNodeAsyncProxy _treeNodeAsyncProxy;
		private readonly CsisFileResultsFacade _resultsFacade;

		public RelativeDisplacementsTree(CrossSectionPart crossSectionPart,
			SinRelativeDisplacementEntry sinRelativeDisplacementEntry,
			IWorkspaceService workspaceService,
			IEventAggregator eventAggregator)
		{
			_workspaceService = workspaceService;
			_eventAggregator = eventAggregator;
			_resultsFacade = CsisFileResultsFacade.GetInstance();

			_subscriptionTokens.Add(_eventAggregator.Subscribe<WorkspaceChanged>(OnWorkspaceChange));
			_subscriptionTokens.Add(_eventAggregator.Subscribe<CrossSectionAnalysisCalculating>(OnCrossSectionAnalysisCalculating));


			// BuildTree runs on the thread pool. The proxy carries the entry's display name and
			// exposes the build task as LoadTreeNodeTask, which LoadTreeTask returns.
			_treeNodeAsyncProxy = new TreeNodeAsyncProxy(sinRelativeDisplacementEntry.DisplayName,
				Task.Run(() => BuildTree(crossSectionPart, sinRelativeDisplacementEntry)));


			TreeNodes = new[] { _treeNodeAsyncProxy };

			RibbonCommands = new List<ICommand>
			{
				new GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements.OpenEditRelativeDisplacementsDialogCommand(sinRelativeDisplacementEntry.Id, crossSectionPart, eventAggregator),
				new GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements.ReloadRelativeDisplacementsCommand(sinRelativeDisplacementEntry.Id, crossSectionPart, eventAggregator),
				new GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements.DeleteRelativeDisplacementsCommand(sinRelativeDisplacementEntry.Id, eventAggregator)
			};

			// Not awaited, so the constructor returns while the default selection waits for the
			// background build.
			SelectDefaultTreeNodeAsync();
		}

		/// <summary>
		/// The only root is the proxy node, so after loading it is the one selected; the null check
		/// covers an empty TreeNodes.
		/// </summary>
		private async void SelectDefaultTreeNodeAsync()
		{
			await LoadTreeTask;

			var treeNodes = TreeNodes;
			var defaultNode = treeNodes.FirstOrDefault();
			if (defaultNode == null) { return; }

			defaultNode.IsSelected = true;
		}

		private void OnWorkspaceChange(WorkspaceChanged workspaceChange)
		{
			// Write unsaved results, if any, when user hits save in workspace
			// i.e. write to CSIS file
			if (workspaceChange.Action == WorkspaceChangeAction.Save)
			{
				_resultsFacade.WriteChanges();
			}
		}

		private void OnCrossSectionAnalysisCalculating(CrossSectionAnalysisCalculating crossSectionAnalysisCalculating)
		{
			// Write pending relative displacements before re-calculation
			_resultsFacade.WriteChanges();
		}
		public Task LoadTreeTask => _treeNodeAsyncProxy.LoadTreeNodeTask;

		private ITreeNode BuildTree(CrossSectionPart crossSectionPart, SinRelativeDisplacementEntry sinRelativeDisplacementEntry)
		{
			// Reads the FEA displacements stored for this entry's Id and wraps them in a
			// cross-section node labelled with the entry's display name.
			var displacements = _resultsFacade.GetFeaDisplacements(sinRelativeDisplacementEntry.Id);
			return new RelativeDisplacementsCrossSectionNode(sinRelativeDisplacementEntry.DisplayName, crossSectionPart, displacements);
		}

		public async Task OnSelectionChanged(WorkspaceObject[] selectedScantlings, SelectionChanged selectionChanged)
		{
			if (selectionChanged?.Sender == this) { return; }

			var selectedStiffener = selectedScantlings
				.OfType<GALDALOR.Commons.StructuralModel.Model.Stiffener>()
				.FirstOrDefault();

			if (selectedStiffener == null)
			{
				return;
			}

			// Searches the descendants of every root, but only stiffener nodes are compared with
			// the first selected stiffener.
			var nodeToSelect = TreeNodes
				.SelectMany(c => c.Descendants)
				.OfType<RelativeDisplacementsStiffenerNode>()
				.FirstOrDefault(c => c.Stiffener == selectedStiffener);

			if (nodeToSelect == null) { return; }

			// Assigns the field rather than SelectedNode so the setter does not publish another
			// SelectionChanged for a selection that came from the workspace.
			_selectedNode = nodeToSelect;
			nodeToSelect.IsSelected = true;
			await Task.Yield();
		}

		public IEnumerable<ITreeNode> TreeNodes { get; }

		public ITreeNode SelectedNode
		{
			get => _selectedNode;
			set
			{
				// Reassigning the current node does nothing, so no duplicate event is published.
				if (_selectedNode == value) { return; }
				_selectedNode = value;

				var node = value as RelativeDisplacementsStiffenerNode;
				var currentWorkspace = (PluginWorkspace)_workspaceService.CurrentWorkspace;

				// Non-stiffener nodes are stored as selected but leave the workspace selection
				// untouched.
				if (node == null)
				{
					return;
				}

				currentWorkspace.SelectionContext.SetSelected(node.Stiffener);

				_eventAggregator.Publish(
					new SelectionChanged
					{
						Sender = this,
						Item = currentWorkspace.CurrentItem,
						Selected = currentWorkspace.SelectionContext.SelectedObjects
					}
				);
			}
		}

		public IEnumerable<ICommand> RibbonCommands { get; }

		public void Dispose()
		{
			// Unsubscribes first so no handler calls WriteChanges during teardown, then flushes
			// pending changes before the facade is disposed.
			foreach (var token in _subscriptionTokens)
			{
				_eventAggregator.Unsubscribe(token);
			}

			_resultsFacade.WriteChanges();
			_resultsFacade.Dispose();
		}

		public bool SelectScantlingResultNode(string iNodeName, string iNodeParentName,
			IEnumerable<ITreeNode> iStartTreeNode = null)
		{
			throw new NotSupportedException();
		}

		public void FillReportContent()
		{
			throw new NotSupportedException();
		}
	}
}
