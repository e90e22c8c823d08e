/*
 * A row of plot values, each looked up by a string key.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  public interface IProfilePlotOnEppRow
  {
    IReadOnlyDictionary<string, ProfilePlotValueWithCoordinatesInMeters> PlotData { get; }
  }
}
