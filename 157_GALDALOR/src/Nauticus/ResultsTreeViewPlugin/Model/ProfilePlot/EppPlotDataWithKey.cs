/*
 * Pairs one EPP plot value with the column key it was read under, and derives from it the
 * EppReference used to gather all of that EPP's columns into one row.
 */
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    internal struct EppPlotDataWithKey
    {
        public CompoundKey ColumnKey { get; }

        public EppReference EppReference { get; }
        public ProfilePlotValueWithCoordinatesInMeters PlotData { get; }

        public EppPlotDataWithKey(CompoundKey columKey, ProfilePlotValueWithCoordinatesInMeters plotData)
        {
            ColumnKey = columKey;
            // The reference copies the panel, plate and EPP identifiers from the plot value, so
            // two values describing the same EPP give equal references whatever their column.
            EppReference = new EppReference(plotData.PanelScriptID, plotData.PanelName, plotData.PlateScriptID, plotData.PlateName, plotData.Id);
            PlotData = plotData;
        }
    }
}
