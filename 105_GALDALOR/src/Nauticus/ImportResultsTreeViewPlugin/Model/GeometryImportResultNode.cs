/*
 * A tree node that stands for one imported geometry data set and its metadata set. Opening it
 * builds a GeometryImportResultTable from both sets and hands it to the plugin's grid view model.
 * Its category is also worked out from the pair of sets. The optional table and plot flags are
 * passed on to the base node unchanged.
 */
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model
{
    public class GeometryImportResultNode : ImportTreeNode
    {
        /// <summary>
        /// Rows shown in the grid when the node is opened.
        /// </summary>
        private readonly IDataSet _dataSet;
        /// <summary>
        /// Kept beside _dataSet because both the table metadata and the node category are built
        /// from the pair.
        /// </summary>
        private readonly IDataSet _metaDataSet;

        public GeometryImportResultNode(IDataSet dataSet, IDataSet metaDataSet, string name,
            params IImportTreeNode[] children)
            : base(name, children)
        {
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            // The command is created once per node, and each execution builds a fresh table.
            OpenCommand = new DelegateCommand(OpenAction);
        }

        public GeometryImportResultNode(IDataSet dataSet, IDataSet metaDataSet, string name, bool hasResultTable,
            bool hasResultPlot, params IImportTreeNode[] children)
            : base(name, hasResultTable, hasResultPlot, children)
        {
            _dataSet = dataSet;
            _metaDataSet = metaDataSet;
            OpenCommand = new DelegateCommand(OpenAction);
        }

        private void OpenAction()
        {
            // If the plugin has no grid view model yet, the null-conditional call makes opening do
            // nothing. Otherwise a new TableMetaDataImport is built from both sets on every open.
            ImportResultsTreeViewPlugin.GridViewModel?.OpenResultsTable(new GeometryImportResultTable(_dataSet , new RuleInprocService.MetaData.TableMetaDataImport(_dataSet, _metaDataSet)));
        }

        public override ICommand OpenCommand { get; }

        public override TreeNodeCategory GetNodeCategory()
        {
            // The category is computed again on each call, not cached.
            return GenerateColumnsFromImportMetaData.GetNodeCategoryFromDataSet(_dataSet, _metaDataSet);
        }
    }
}
