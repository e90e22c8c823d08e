/*
 * Table of plate rows that supports only profile plots. The values for a column are read from each
 * row's plot data and keyed by plate id. The color-plot members return null.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  using System.Linq;
  using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
  using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
  using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;
  using GALDALOR.Nauticus.RuleInprocService.MetaData;
  using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
  using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;

  public class ProfilePlotOnPlateTable : ProfilePlotResultsTable
  {
    public ProfilePlotOnPlateTable(IDataSet dataSet, ITableMetaData tableMetaData) : base(dataSet, tableMetaData)
    {
    }

    public override ProfilePlotDataChanged GetProfilePlotDataFor(IColumnMetaData column, bool usePercentColors)
    {
      // Column property names are the key in square brackets, so "[X]" becomes "X".
      var key = column.PropertyName.TrimStart('[').TrimEnd(']');

      return new ProfilePlotDataChanged(new PlateProfilePlotData(
        DataSet.OfType<ProfilePlotOnPlateRow>().ToDictionary(c => c.Id, c => c.PlotData.GetSomeValueOrNone(key).DefaultIfNone(0d).Value)),
        column.DisplayName,
        column.DisplayFormat,
        column.Description, usePercentColors);
    }

    public override IColumnMetaData GetDefaultColorPlotColumn()
    {
      return null;
    }

    public override ColorPlotDataChanged GetColorPlotDataFor(IColumnMetaData column, bool isResult)
    {
      return null;
    }
  }
}
