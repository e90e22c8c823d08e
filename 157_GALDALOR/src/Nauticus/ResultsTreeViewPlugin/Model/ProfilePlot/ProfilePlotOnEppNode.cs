/*
 * A results-tree node that opens one profile-plot table, built by a facade for a fixed key prefix
 * and set of column keys. Its open command gives a freshly built table to the grid view model.
 * GetResultsTable returns a table for callers that need it directly, and GetResultFacade exposes
 * the facade itself.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using System.Windows.Input;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppNode : ProfilePlotNode
    {
        private readonly IProfilePlotOnEppResultsFacade _profilePlotResultsFacade;
        private readonly CompoundKey _keyPrefix;
        private readonly IEnumerable<CompoundKey> _columnKeyValues;

        public ProfilePlotOnEppNode(
            string displayName,
            ITreeNodeDescriptionProvider treeNodeDescriptionProvider,
            IProfilePlotOnEppResultsFacade profilePlotResultsFacade,
            CompoundKey keyPrefix,
            IEnumerable<CompoundKey> columnKeyValues,
            params ITreeNode[] children)
            : base(new ScantlingNodeDescriptor(default(ScantlingType), NodeRole.ResultsNode), displayName, treeNodeDescriptionProvider, children)
        {
            this._profilePlotResultsFacade = profilePlotResultsFacade;
            this._keyPrefix = keyPrefix;
            this._columnKeyValues = columnKeyValues;

            // OpenCommand is get-only, so it must be set here in the constructor.
            OpenCommand = new DelegateCommand(OpenAction);
        }

        private void OpenAction()
        {
            // When GridViewModel is null, the null-conditional call skips its arguments as well,
            // so the facade builds no table.
            ResultsTreeViewPlugin.GridViewModel
               ?.OpenResultsTable(this._profilePlotResultsFacade.GetResultsTable(
                    this._keyPrefix,
                    this._columnKeyValues), null);
        }

        public IResultsTable GetResultsTable()
        {
            var table = this._profilePlotResultsFacade.GetResultsTable(
                this._keyPrefix,
                this._columnKeyValues);

            // This enumerates the first table's data set in full and then discards that table. The
            // table returned below comes from a second call and is evaluated again when it is
            // read.
            table.DataSet.ToList();

            table = this._profilePlotResultsFacade.GetResultsTable(
                this._keyPrefix,
                this._columnKeyValues);
            
            return table;
        }

        public IProfilePlotOnEppResultsFacade GetResultFacade()
        {
            return this._profilePlotResultsFacade;
        }

        public override ICommand OpenCommand { get; }
    }
}
