using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OcxImport.Interfaces;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// Orders the segments of a composite curve so that each starts where the one before ends, turning segments
    /// round where needed; with gap closing, an end within the tolerance is moved onto the next start.
    /// </summary>
    public class CompositeCurveSegmentSorter
    {
        /// <summary>
        /// The largest gap (m) the model's geometry closes by itself.
        /// </summary>
        public static double NauticusHullMaxTolerance = 0.001;

        public CompositeCurveSegmentSorter(IOcxConverterFactory factory, OcxCurve curve, double tolerance, IOcxLogger logger, bool closeGaps)
        {
            Curve = curve;
            Tolerance = tolerance;
            Logger = logger;
            CloseGaps = closeGaps;
        }

        private OcxCurve Curve { get; }
        private double Tolerance { get; }
        private IOcxLogger Logger { get; }
        private bool CloseGaps { get; }

        public void Sort()
        {
            var remaining = Curve.Segments?.Cast<object>().ToList() ?? new List<object>();
            if (remaining.Count < 2 || remaining.Any(x => GetPoints(x) == null))
                return;

            var sorted = new List<object> { remaining[0] };
            remaining.RemoveAt(0);
            while (remaining.Any())
            {
                var end = GetPoints(sorted.Last()).Last();
                var next = remaining.OrderBy(x => System.Math.Min(GetPoints(x).First().DistanceTo(end), GetPoints(x).Last().DistanceTo(end))).First();
                remaining.Remove(next);
                var points = GetPoints(next);
                if (points.Last().DistanceTo(end) < points.First().DistanceTo(end))
                {
                    points.Reverse();
                }

                var gap = points.First().DistanceTo(end);
                if (CloseGaps && gap > 0 && gap <= Tolerance)
                {
                    points[0] = end;
                }
                else if (gap > Tolerance)
                {
                    Logger?.LogWarning($"Gap of {gap} m in the curve {Curve.Id} is larger than the tolerance {Tolerance} m.");
                }

                sorted.Add(next);
            }

            Curve.Segments = sorted;
        }

        private static List<Point3D> GetPoints(object segment)
        {
            return segment is Line3D line ? line.Points3D : segment is PolyLine3D polyLine ? polyLine.Points3D : null;
        }
    }
}
