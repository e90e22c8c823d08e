using System.Collections.Generic;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    /// <summary>
    /// Plot payload of values along EPP segments, each given by its end coordinates in meters.
    /// </summary>
    public class EppProfilePlotData : ProfilePlotData
    {
        public EppProfilePlotData(IEnumerable<ProfilePlotValueWithCoordinatesInMeters> values)
        {
            Values = values;
        }

        public IEnumerable<ProfilePlotValueWithCoordinatesInMeters> Values { get; }
    }

    /// <summary>
    /// One plotted segment: a value at each end and the end points (y, z) in meters, with the EPP and its panel and plate.
    /// </summary>
    public class ProfilePlotValueWithCoordinatesInMeters
    {
        public double StartValue { get; set; }
        public double StartY { get; set; }
        public double StartZ { get; set; }
        public double EndValue { get; set; }
        public double EndY { get; set; }
        public double EndZ { get; set; }
        public string Id { get; set; }
        public string PanelScriptID { get; set; }
        public string PanelName { get; set; }
        public string PlateScriptID { get; set; }
        public string PlateName { get; set; }
    }
}
