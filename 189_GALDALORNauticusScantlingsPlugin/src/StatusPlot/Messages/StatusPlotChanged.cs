using System.Collections.Generic;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages
{
    /// <summary>
    /// Message carrying the yes/no requirement statuses to plot; null entries clear the plot.
    /// </summary>
    public class StatusPlotChanged
    {
        public StatusPlotChanged(List<StatusPlotEntry> entries)
        {
            Entries = entries;
        }

        public List<StatusPlotEntry> Entries { get; }
    }
}
