/*
 * Plots stiffener values as trapezoids that span neighboring stiffeners within a panel. Draw takes
 * the stiffener figures, orders them by distance from the panel start and groups them by panel. It
 * then pairs each stiffener with the next one and passes the pairs that have values at both ends
 * to the inherited plotting. If there are no stiffener figures, it logs an error instead.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Obrezo.HullGeometry.Figures;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class StiffenerProfilePlotStrategy : TrapezoidProfilePlotStrategy
    {
        private readonly StiffenerProfilePlotData _plotData;
        private readonly Drawing _drawing;
        private readonly IEnumerable<IFigure> _scantlingFigures;
        private readonly string _format;


        public StiffenerProfilePlotStrategy(StiffenerProfilePlotData plotData, Drawing drawing, IEnumerable<IFigure> scantlingFigures, double unitLengthInMeters, string format) : base(unitLengthInMeters)
        {
            _plotData = plotData;
            _drawing = drawing;
            _scantlingFigures = scantlingFigures;
            _format = format;
        }

        public override void Draw()
        {
            // Stiffeners whose path is not a PathPositions sort with a null key. GroupBy keeps the
            // sorted order inside each panel group.
            var g = _scantlingFigures.OfType<GrStiffener2D>().Select(c => c.Stiffener).OrderBy(c => (c.Stiffener.Path as GALDALOR.Commons.StructuralModel.Model.PathPositions)?.StartPosition.DistanceFromPanelStartInMillimeter).GroupBy(c => c.Stiffener.Panel);
            var groupBys = g as IGrouping<GALDALOR.Commons.StructuralModel.Model.Panel, Stiffener2DIntersect>[] ?? g.ToArray();
            if (groupBys.Any())
            {
                // Zip with Skip(1) pairs consecutive stiffeners, so s1, s2, s3 give (s1,s2) and
                // (s2,s3). A panel with one stiffener gives no pair, and pairs never span two
                // panels.
                var profilePlotDatas =
                    groupBys.SelectMany(c => c.Zip(c.Skip(1),
                                                   (start, end) =>
                                                   {
                                                       // A pair is dropped when either end has no value.
                                                       if (!_plotData.ValuesMap.TryGetValue(start.Stiffener, out var startValue) ||
                                                           !_plotData.ValuesMap.TryGetValue(end.Stiffener, out var endValue))
                                                           return null;

                                                       return new TrapezoidProfilePlotData
                                                              {
                                                                  StartPoint = start.Position, EndPoint = end.Position, StartValue = startValue,
                                                                  EndValue = endValue,
                                                                  ToolTip = start.Stiffener.Name + " value = " + startValue.ToString(_format) + "\n" + end.Stiffener.Name + " value = " + endValue.ToString(_format)
                                                              };
                                                   })).Where(c => c != null);
                // If every pair was dropped, PlotData gets no data, draws nothing and no error is
                // logged.
                PlotData(profilePlotDatas, _drawing);
                return;
            }

            LogService.Error("Plot could not be made because no stiffeners where found. Please retry by activate ship data in tree view and then back to this cross section.", true, false);
        }
    }
}
