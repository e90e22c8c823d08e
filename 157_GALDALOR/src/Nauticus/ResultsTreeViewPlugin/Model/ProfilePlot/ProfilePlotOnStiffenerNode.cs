/*
 * Provides a results-tree leaf for stiffener profile plots. It keeps a facade, a key prefix and
 * the column keys. Opening the node, or calling GetResultsTable, asks the facade to build a fresh
 * table from those three values each time, and the open command hands that table to the plugin's
 * grid view.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerNode : ProfilePlotNode
    {
        private readonly IProfilePlotOnStiffenerResultsFacade _profilePlotResultsFacade;
        private readonly CompoundKey _keyPrefix;
        private readonly IEnumerable<CompoundKey> _columnKeyValues;

        public ProfilePlotOnStiffenerNode(string displayName, ITreeNodeDescriptionProvider treeNodeDescriptionProvider,
            IProfilePlotOnStiffenerResultsFacade profilePlotResultsFacade, CompoundKey keyPrefix, IEnumerable<CompoundKey> columnKeyValues,
            params ITreeNode[] children)
            : base(new ScantlingNodeDescriptor(ScantlingType.Stiffener, NodeRole.ResultsNode), displayName, treeNodeDescriptionProvider, children)
        {
            _profilePlotResultsFacade = profilePlotResultsFacade;
            _keyPrefix = keyPrefix;
            _columnKeyValues = columnKeyValues;
            // The command is created once per node and runs OpenAction whenever the node is
            // opened.
            OpenCommand = new DelegateCommand(OpenAction);
        }

        private void OpenAction()
        {
            // If no grid view model is set, the null-conditional skips the whole call, so no table
            // is built.
            ResultsTreeViewPlugin.GridViewModel?.OpenResultsTable(_profilePlotResultsFacade.GetResultsTable(_keyPrefix, _columnKeyValues), null);
        }

        public override ICommand OpenCommand { get; }

        /// <summary>
        /// Gives the same table as opening the node, but returns it to the caller instead of
        /// showing it.
        /// </summary>
        public IResultsTable GetResultsTable()
        {
            return _profilePlotResultsFacade.GetResultsTable(_keyPrefix, _columnKeyValues);
        }

        public IProfilePlotOnStiffenerResultsFacade GetResultFacade()
        {
            return _profilePlotResultsFacade;
        }
    }
}
