using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Diagnostics
{
    internal static class CurveTrimmingExtensions
    {
        /// <summary>
        /// The part of the curve that runs inside the box, as a curve through the points sampled
        /// along it that the box holds (for drawing a far-reaching curve only near its panel).
        /// </summary>
        public static Curve GetCurveTrimmedByBB(this Curve curve, BoundingBox box)
        {
            var points = new List<Point3D>();
            curve.GetPointList3D(points, 100);
            var trimmed = new Curve
            {
                Name = curve.Name,
                ProjectionPlane = EnumProjection.Undefined,
                CurvePlane = EnumProjection.Undefined,
                DoSortCurvePoints = false
            };
            trimmed.CurvePoints.AddRange(points.Where(p => box.Includes(p)).Select(p => new CurvePoint(p)));
            if (trimmed.CurvePoints.Count > 1)
            {
                trimmed.CreateCurveSegments();
            }
            return trimmed;
        }
    }
}
