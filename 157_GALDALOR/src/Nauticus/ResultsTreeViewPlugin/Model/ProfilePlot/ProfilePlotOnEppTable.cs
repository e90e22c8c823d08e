/*
 * A profile-plot table over rows that carry per-key EPP plot data. It supports only profile plots:
 * the colour-plot data and the default colour-plot column are both null. For a chosen column, it
 * strips the brackets from the property name and collects the matching value from every row.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public class ProfilePlotOnEppTable : ProfilePlotResultsTable
    {
        public ProfilePlotOnEppTable(IDataSet dataSet, ITableMetaData tableMetaData) : base(dataSet, tableMetaData)
        {
        }

        #region Overridden Methods

        public override ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
        {
            return null;
        }

        public override ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
        {
            // TrimStart and TrimEnd remove every leading and trailing bracket, so "[LC1]" becomes
            // "LC1", the key that ToRow stored.
            string key = column.PropertyName.TrimStart('[').TrimEnd(']');
            return new ProfilePlotDataChanged(
                new EppProfilePlotData(
                    this.DataSet.OfType<IProfilePlotOnEppRow>()
                        .SelectMany(row => row.PlotData.GetSomeValueOrNone(key))),
                column.DisplayName,
                column.DisplayFormat,
                column.Description,
                usePercentColors);
        }

        public override IColumnMetaData GetDefaultColorPlotColumn()
        {
            return null;
        }

        #endregion
    }
}
