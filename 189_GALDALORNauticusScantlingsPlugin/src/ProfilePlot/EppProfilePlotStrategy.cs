/*
 * Turns EPP profile values, each carrying start and end coordinates in meters, into trapezoid
 * segments and passes them to the inherited trapezoid plotting. Each profile's Y and Z coordinates
 * become the X and Y of its 2D segment ends. When percent colors are requested, every segment gets
 * the largest absolute value of all profiles as its reference for coloring.
 */
using System.Linq;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public class EppProfilePlotStrategy : TrapezoidProfilePlotStrategy
    {
        private readonly EppProfilePlotData _plotData;
        private readonly Drawing _drawing;
        private readonly string _format;
        private readonly bool _usePercentColors;

        public EppProfilePlotStrategy(EppProfilePlotData plotData, Drawing drawing, double unitLengthInMeters, string format, bool usePercentColors) : base(unitLengthInMeters)
        {
            _plotData = plotData;
            _drawing = drawing;
            _format = format;
            _usePercentColors = usePercentColors;
        }

        public override void Draw()
        {
            // With percent colors, this is the largest |StartValue| or |EndValue| over all
            // profiles, e.g. profiles (2, -5) and (3, 4) give 5. Otherwise -1, which
            // TrapezoidProfilePlotData reads as "use standard colors". With percent colors and no
            // profiles, Max throws InvalidOperationException.
            var absMaxValue = _usePercentColors ? _plotData.Values.Select(profile =>
                                                                              System.Math.Max(System.Math.Abs(profile.StartValue),
                                                                                              System.Math.Abs(profile.EndValue))).Max() : -1;
            // Lazy query; PlotData enumerates it once into an array.
            var profilePlotData = _plotData.Values.Select(profile =>
                                                              new TrapezoidProfilePlotData
                                                              {
                                                                  StartPoint = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D {X = profile.StartY, Y = profile.StartZ},
                                                                  EndPoint = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D {X = profile.EndY, Y = profile.EndZ},
                                                                  StartValue = profile.StartValue, EndValue = profile.EndValue, ToolTip = GetToolTip(profile, _format),
                                                                  PercentageValue = absMaxValue
                                                              });
            PlotData(profilePlotData, _drawing);
        }

        public static string GetToolTip(ProfilePlotValueWithCoordinatesInMeters profile, string _format)
        {
            var startValueString = profile.StartValue.ToString(_format);
            var endValueString = profile.EndValue.ToString(_format);
            // Ends are compared after formatting, so 1.21 and 1.24 with format "F1" both give
            // "1.2" and the tooltip shows a single value. The profile Id goes on the second line.
            return startValueString != endValueString ? $"Value = ({startValueString}, {endValueString})\n{profile.Id}" : $"Value = {startValueString}\n{profile.Id}";
        }
    }
}
