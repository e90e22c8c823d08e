/*
 * Maps each stiffener to its plotted value. StiffenerProfilePlotStrategy looks up neighboring
 * stiffeners here.
 */
using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class StiffenerProfilePlotData : ProfilePlotData
    {
        public IReadOnlyDictionary<Stiffener, double> ValuesMap { get; }

        public StiffenerProfilePlotData(IReadOnlyDictionary<Stiffener, double> valuesMap)
        {
            ValuesMap = valuesMap;
        }
    }
}
