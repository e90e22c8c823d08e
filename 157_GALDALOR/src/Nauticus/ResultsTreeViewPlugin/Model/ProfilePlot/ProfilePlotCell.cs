/*
 * Holds one profile plot cell: a row link, a column key and a numeric value.
 */
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    internal class ProfilePlotCell
    {
        public ResultLink RowLink { get; set; }
        public CompoundKey ColumnKey { get; set; }
        public double Value { get; set; }
    }
}
