/*
 * Defines a results-tree node for one cross-section result. It keeps a data set and its metadata
 * set, and uses them in two ways. When the node is opened, it builds a CrossSectionResultTable and
 * passes it to the plugin's grid view model. When the tree asks for the node's status, it has
 * StatusPlotBuilder judge the same pair of data sets.
 */
using System.Windows.Input;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.StatusPlot;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model
{
    public class CrossSectionResultNode : TreeNode
    {
        private readonly IDataSet _dataSet;
        private readonly IDataSet _metaDataSet;

        /// <summary>
        /// Both constructors store the same pair and create the same open command; the second also
        /// forwards the table and plot flags to the base node.
        /// </summary>
        public CrossSectionResultNode(IDataSet dataSet, IDataSet metaDataSet, string name, params ITreeNode[] children) 
            : base(name, children)
        {
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            OpenCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(OpenAction);
        }

        public CrossSectionResultNode(IDataSet dataSet, IDataSet metaDataSet, string name, bool hasResultTable, bool hasResultPlot, params ITreeNode[] children)
            : base(name, hasResultTable, hasResultPlot, children)
        {
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            OpenCommand = new GALDALOR.Commons.Plugin.Commands.DelegateCommand(OpenAction);
        }

        /// <summary>
        /// The metadata is rebuilt on every open, so each table reflects the data sets as they are
        /// at that moment; if no grid view model exists, the null-conditional call does nothing.
        /// </summary>
        private void OpenAction()
        {
            var tableMetaData = new TableMetaData(_dataSet, _metaDataSet);
            ResultsTreeViewPlugin.GridViewModel?.OpenResultsTable(new CrossSectionResultTable(_dataSet, tableMetaData), null);
        }

        public override ICommand OpenCommand { get; }

        /// <summary>
        /// The status comes from the stored data and metadata sets, not from the child nodes.
        /// </summary>
        public override TreeNodeStatus GetNodeStatus()
        {
            return StatusPlotBuilder.AllRequirementsAreOk(_dataSet, _metaDataSet);
        }
    }
}
