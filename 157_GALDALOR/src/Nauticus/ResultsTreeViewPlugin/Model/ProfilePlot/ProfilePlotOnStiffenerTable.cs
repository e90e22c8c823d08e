/*
 * Concrete profile-plot table for stiffener rows: it builds a profile plot from one load case
 * column, and returns null both for colour plot data and for the default colour plot column.
 */
using System.Linq;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnStiffenerTable : ProfilePlotResultsTable
    {
        private readonly bool _hasHiddenColumns;

        public ProfilePlotOnStiffenerTable(IDataSet dataSet, ITableMetaData metaData) : base(dataSet, metaData)
        {
            // Evaluated once from the metadata given at construction.
            _hasHiddenColumns = metaData.ColumnsMetaData.Any(c => c.ColumnVisibility == ColumnVisibilityEnum.Hidden);
        }

        public override bool HasHiddenColumns => _hasHiddenColumns;

        public override ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
        {
            return null;
        }

        public override ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
        {
            // The facade builds column property names as "[name]", so trimming the brackets gives
            // the key used in each row's PlotData.
            var key = column.PropertyName.TrimStart('[').TrimEnd(']');
            // Every stiffener row gets an entry, with 0 where the row has no value for this
            // column.
            return new ProfilePlotDataChanged(
                new StiffenerProfilePlotData(
                    DataSet.OfType<ProfilePlotOnStiffenerRow>().ToDictionary(c => c.Stiffener, c => c.PlotData.GetSomeValueOrNone(key).DefaultIfNone(0).Value)), 
                    column.DisplayName, column.DisplayFormat, column.Description, usePercentColors);
        }

        public override IColumnMetaData GetDefaultColorPlotColumn()
        {
            return null;
        }
    }
}
