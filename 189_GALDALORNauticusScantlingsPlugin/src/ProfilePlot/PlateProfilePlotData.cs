/*
 * Holds plotted values keyed by plate Id for PlateProfilePlotStrategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class PlateProfilePlotData : ProfilePlotData
    {
        private readonly Dictionary<Guid, double> _plotData;

        public PlateProfilePlotData(Dictionary<Guid, double> plotData)
        {
            _plotData = plotData;
        }

        /// <summary>
        /// Null-tolerant, unlike ContainsId and the indexer.
        /// </summary>
        public bool ContainsData => _plotData != null && _plotData.Any();

        public Dictionary<Guid, double> PlotData => _plotData;

        public bool ContainsId(Guid id) => _plotData.ContainsKey(id);

        /// <summary>
        /// Throws KeyNotFoundException for an unknown Id, so callers check ContainsId first.
        /// </summary>
        public double this[Guid id] => _plotData[id];
    }
}
