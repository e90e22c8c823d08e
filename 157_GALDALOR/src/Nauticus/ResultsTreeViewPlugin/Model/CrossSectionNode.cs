/*
 * Represents one cross section in the results tree. Its status is derived from its child nodes,
 * and opening it publishes a color plot and a status plot through the event aggregator. The
 * constructor wires the open command and subscribes to color plot changes when a service container
 * with an aggregator exists; Dispose removes that subscription. Opening closes the results table
 * first. It then publishes a yes/no color plot from the scantling result children, skipped when
 * none contributed values, and finally a status plot of the children whose status is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Algorithms;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
	public class CrossSectionNode : TreeNode, IDisposable
	{
		/// <summary>
		/// Null when no service container or aggregator was available, so every publish checks it
		/// first.
		/// </summary>
		private readonly IEventAggregator _eventAggregator;
		public CalculationResult CalculationResult { get; }

		public CrossSectionNode(string name, CalculationResult calculationResult, params ITreeNode[] children) : base(name, children)
		{
			CalculationResult = calculationResult;
			OpenCommand = new DelegateCommand(OpenAction);

			if (ServiceContainer.Current != null)
			{
				_eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

				if (_eventAggregator != null)
				{
					// The token list is a field initializer, so it exists before this constructor
					// body runs even though it is declared below.
					_subscriptionTokens.Add(_eventAggregator.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged));
				}
			}
		}

		private readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();
		public void Dispose()
		{
			if (_eventAggregator != null)
			{
				foreach (var subscriptionToken in _subscriptionTokens)
				{
					_eventAggregator.Unsubscribe(subscriptionToken);
				}
			}
		}

		/// <summary>
		/// Any child status other than Ok, NotSet or NotComplete makes the section NotOk at once.
		/// Otherwise one Ok child gives Ok: children NotComplete and NotComplete give NotSet, while
		/// NotComplete and Ok give Ok. A node with no TreeNode children also gives NotSet.
		/// </summary>
		public override TreeNodeStatus GetNodeStatus()
		{
			bool allNodesNotSet = true;
			var childNodes = Children.OfType<TreeNode>();

			foreach (var child in childNodes)
			{
				var c = child.NodeStatus;
				if (c != TreeNodeStatus.Ok &&
					c != TreeNodeStatus.NotSet &&
					c != TreeNodeStatus.NotComplete)
				{
					return TreeNodeStatus.NotOk;
				}
				if (c == TreeNodeStatus.Ok)
				{
					allNodesNotSet = false;
				}
			}

			return allNodesNotSet ? TreeNodeStatus.NotSet : TreeNodeStatus.Ok;
		}
		private void CloseAction()
		{
			ResultsTreeViewPlugin.GridViewModel?.CloseResultsTable();
		}
		private void OpenAction()
		{
			CloseAction();

			// Set colorplot
			var colorPlot = GetColorPlot();
            if (colorPlot != null && _eventAggregator != null)
			{
				_eventAggregator.Publish(colorPlot);
			}

            // Set Statusplot
            if (_eventAggregator != null)
            {
                _eventAggregator.Publish(GetStatusPlot());
            }
		}

		public override ICommand OpenCommand { get; }

		/// <summary>
		/// Only ScantlingResultNode children with a set status contribute, and their yes/no values
		/// are merged into one dictionary keyed by Guid. Returns null when nothing was collected,
		/// so OpenAction publishes no color plot.
		/// </summary>
		private ColorPlotDataChanged GetColorPlot()
		{
			Dictionary<Guid, double> yesNoRuleComponents = new Dictionary<Guid, double>();
			foreach (var child in Children)
			{
				if (child is ScantlingResultNode scantlingResultNode)
				{
					if (scantlingResultNode.NodeStatus == TreeNodeStatus.NotSet)
					{ continue; }
					Dictionary<Guid, double> childYesNoColorList = scantlingResultNode.GetYesNoColorPlot();

					ResultToColorCodeMapper.AddToYesNoDictionary(yesNoRuleComponents, childYesNoColorList);
				}
			}

			if (yesNoRuleComponents.Count <= 0)
			{
				return null;
			}

			var legendEntries = new List<string> { "not OK", "OK" };

			return new ColorPlotDataChanged(yesNoRuleComponents)
			{
				ElementColorCase = ElementColorCase.SpecialResultColumnYesNo,
				VerificationColorCase = VerificationColorCase.ScantlingYesNo,
				LegendEntries = legendEntries,
				TableHeader = "Scantlings",
				PlottedPropertyName = "Scantlings OK"
			};
        }

        private StatusPlotChanged GetStatusPlot()
        {
            var yesNoRuleComponents = new List<StatusPlotEntry>();

            AddChildrenToStatusPlot(yesNoRuleComponents, Children, "");

            return new StatusPlotChanged(yesNoRuleComponents);
        }

        /// <summary>
        /// Adds one entry per direct TreeNode child whose status is set, without recursing. The
        /// name is cut at the first '(', so "Deck (3)" becomes "Deck ", and is then prefixed by the
        /// indent. The two flags are true only for Ok and only for NotComplete.
        /// </summary>
        private static void AddChildrenToStatusPlot(List<StatusPlotEntry> statusPlotEntries, IEnumerable<ITreeNode> children, string indent)
        {
            if (children == null)
            {
                return;
            }
            foreach (var child in children)
            {
                if (child is TreeNode treeNode)
                {
                    if (treeNode.NodeStatus == TreeNodeStatus.NotSet)
                    {
                        continue;
                    }

                    int index = treeNode.Name.IndexOf("(", StringComparison.Ordinal);
                    string trimmedName = (index >= 0) ? treeNode.Name.Substring(0, index) : treeNode.Name;

                    statusPlotEntries.Add(new StatusPlotEntry(indent + trimmedName, treeNode.NodeStatus == TreeNodeStatus.Ok,
                        treeNode.NodeStatus == TreeNodeStatus.NotComplete));
                }
            }
        }

        /// <summary>
        /// Reacts only while this node is selected and only to 2D plots, closing the results table
        /// on a DoNotPlot request. The plot this node publishes uses ScantlingYesNo, so it never
        /// triggers a close here.
        /// </summary>
        public  void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
		{
			if (!IsSelected)
			{
				return;
			}
			if (colorPlotDataChanged.Is3d) // Scantlings are 2d
			{
				return;
			}

			if (colorPlotDataChanged.VerificationColorCase == VerificationColorCase.DoNotPlot)
			{
				CloseAction();
			}
		}
	}
}
