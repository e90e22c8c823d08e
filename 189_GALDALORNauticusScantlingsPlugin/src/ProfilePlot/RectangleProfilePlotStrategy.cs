/*
 * Builds the outline of a band for rectangle data. The points are shifted perpendicular to the
 * first-to-last chord by a distance proportional to the value, and returned as a closed walk:
 * start, shifted start, shifted middles, shifted end, end.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using DynamicGeometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot
{
    public abstract class RectangleProfilePlotStrategy : ProfilePlotStrategy<RectangleProfilePlotData>
    {
        protected RectangleProfilePlotStrategy(double unitLengthInMeters) : base(unitLengthInMeters)
        {
        }

        protected override IEnumerable<IPoint2D> GeneratePoints(RectangleProfilePlotData plotData, double unityValue)
        {
            var firstPoint = plotData.Points.First();
            var lastPoint = plotData.Points.Last();

            // Rotates the chord (dx, dy) to (dy, -dx), which is perpendicular to it. A negative
            // value flips the band to the other side.
            var translationVector = new Vector2D { X = lastPoint.Y - firstPoint.Y, Y = firstPoint.X - lastPoint.X };
            // Scales the perpendicular to length unityValue × Value. For example, chord
            // (0,0)-(3,4) gives (4,-3), length 5; with unityValue 0.1 and Value 10 the shift is
            // (0.8,-0.6), length 1.
            var unitary = unityValue / System.Math.Sqrt(System.Math.Pow(translationVector.X, 2) + System.Math.Pow(translationVector.Y, 2));
            translationVector.X = translationVector.X * unitary * plotData.Value;
            translationVector.Y = translationVector.Y * unitary * plotData.Value;

            yield return firstPoint;
            yield return new Point2D { X = firstPoint.X + translationVector.X, Y = firstPoint.Y + translationVector.Y };
            foreach (var p in plotData.MiddlePoints)
            {
                yield return new Point2D { X = p.X + translationVector.X, Y = p.Y + translationVector.Y };
            }
            yield return new Point2D { X = lastPoint.X + translationVector.X, Y = lastPoint.Y + translationVector.Y };
            yield return lastPoint;
        }
    }
}
