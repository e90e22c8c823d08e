using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// The area (m²) of a panel's outer contour, taken as the polygon through the points of its straight
    /// segments.
    /// </summary>
    public static class PanelAreaProvider
    {
        public static bool TryToGetArea(Panel panel, Vessel vessel, out double area)
        {
            area = 0;
            var points = (panel?.OuterContour ?? new List<OcxCurve>())
                .SelectMany(GetPoints)
                .ToList();
            if (points.Count < 3)
                return false;

            // Newell's method: half the length of the sum of the cross products of consecutive corners.
            var sum = new Vector3D();
            for (var i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                sum += new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
            }

            area = sum.Length / 2;
            return true;
        }

        private static IEnumerable<Point3D> GetPoints(OcxCurve curve)
        {
            foreach (var segment in curve?.Segments?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                var points = segment is Line3D line ? line.Points3D : segment is PolyLine3D polyLine ? polyLine.Points3D : segment is OcxCurve inner ? GetPoints(inner).ToList() : null;
                // The end of one segment is the start of the next: each corner is kept once.
                foreach (var point in points?.Take(points.Count - 1) ?? Enumerable.Empty<Point3D>())
                {
                    yield return point;
                }
            }
        }
    }
}
