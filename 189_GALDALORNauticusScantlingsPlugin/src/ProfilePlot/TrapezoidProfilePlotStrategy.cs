/*
 * Turns a trapezoid profile plot payload into polygon points for the shared plot strategy base.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public abstract class TrapezoidProfilePlotStrategy : ProfilePlotStrategy<TrapezoidProfilePlotData>
    {
        protected TrapezoidProfilePlotStrategy(double unitLengthInMeters) : base(unitLengthInMeters) { }

        /// <summary>
        /// Yields four points lazily: the start, the start pushed sideways by StartValue, the end
        /// pushed by EndValue, and the end. The offset direction is (dy, -dx), perpendicular to the
        /// line and scaled to length unityValue. Example: start (0,0), end (2,0) and unityValue 1
        /// give direction (0,-1), so StartValue 3 and EndValue 1 yield (0,-3) and (2,-1). Start and
        /// end must differ, or the length divides by zero.
        /// </summary>
        protected override IEnumerable<IPoint2D> GeneratePoints(TrapezoidProfilePlotData plotData, double unityValue)
        {
            var translationVector = new Vector2D
            {
                X = plotData.EndPoint.Y - plotData.StartPoint.Y,
                Y = plotData.StartPoint.X - plotData.EndPoint.X

            };
            var translationFactor = unityValue / Math.Sqrt(Math.Pow(translationVector.X, 2) + Math.Pow(translationVector.Y, 2));

            translationVector.X *= translationFactor;
            translationVector.Y *= translationFactor;

            yield return plotData.StartPoint;
            yield return new Point2D
            {
                X = plotData.StartPoint.X + translationVector.X * plotData.StartValue,
                Y = plotData.StartPoint.Y + translationVector.Y * plotData.StartValue
            };
            yield return new Point2D
            {
                X = plotData.EndPoint.X + translationVector.X * plotData.EndValue,
                Y = plotData.EndPoint.Y + translationVector.Y * plotData.EndValue
            };
            yield return plotData.EndPoint;
        }
    }
}
