/*
 * Turns a 3D intersection point on a UV segment into U and V length parameters, preferring an
 * expression over a raw coordinate. The private constructor resolves each axis on its own through
 * the same priority chain. The Create overloads are the only way in: they return null when no
 * point is given. Otherwise each overload decides whether an intersecting segment or given
 * expressions take part.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts.GeneralPanels
{
    internal class UVSegmentIntersectionPoint
    {
        internal LengthParameter U { get; set; }
        internal LengthParameter V { get; set; }
        internal Point3D Point { get; set; }

        /// <summary>
        /// Priority for U, repeated for V: first the segment's own constant-U expression, then the
        /// intersecting segment's. Next comes the caller's givenU if it is not blank. After that
        /// comes the UPos expression of an intersecting-segment end node lying within snap
        /// tolerance of the point, start before end. Last comes the point's plain coordinate along
        /// the panel's U axis.
        /// </summary>
        private UVSegmentIntersectionPoint(Point3D point3D, UVSegment segment, UVSegment intersectingSegment, string givenU, string givenV)
        {
            if (segment.IsSegmentConstantOnUParameter(out var expression))
            {
                U = new LengthParameter(expression);
            }
            else if (intersectingSegment != null && intersectingSegment.IsSegmentConstantOnUParameter(out expression))
            {
                U = new LengthParameter(expression);
            }
            else if (!string.IsNullOrWhiteSpace(givenU)) 
            {
                U = new LengthParameter(givenU);
            }
            else if (intersectingSegment != null && !intersectingSegment.StartNode.Value.UPos.HasSimpleExpression() && intersectingSegment.StartNode.Value.CurvePoint.DistanceToSquared(point3D) < Tolerance.SnapSquared)
            {
                U = new LengthParameter(intersectingSegment.StartNode.Value.UPos.Expression);
            }
            else if (intersectingSegment != null && !intersectingSegment.EndNode.Value.UPos.HasSimpleExpression() && intersectingSegment.EndNode.Value.CurvePoint.DistanceToSquared(point3D) < Tolerance.SnapSquared)
            {
                U = new LengthParameter(intersectingSegment.EndNode.Value.UPos.Expression);
            }
            else
            {
                // When no expression applies, the point's coordinate along the panel's U axis
                // becomes a plain numeric parameter.
                U = new LengthParameter(point3D.GetCoordinate(segment.ParentPanel.UAxis()));
            }

            if (segment.IsSegmentConstantOnVParameter(out expression))
            {
                V = new LengthParameter(expression);
            }
            else if (intersectingSegment != null && intersectingSegment.IsSegmentConstantOnVParameter(out expression))
            {
                V = new LengthParameter(expression);
            }
            else if (!string.IsNullOrWhiteSpace(givenV))
            {
                V = new LengthParameter(givenV);
            }
            else if (intersectingSegment != null && !intersectingSegment.StartNode.Value.VPos.HasSimpleExpression() && intersectingSegment.StartNode.Value.CurvePoint.DistanceToSquared(point3D) < Tolerance.SnapSquared)
            {
                V = new LengthParameter(intersectingSegment.StartNode.Value.VPos.Expression);
            }
            else if (intersectingSegment != null && !intersectingSegment.EndNode.Value.VPos.HasSimpleExpression() && intersectingSegment.EndNode.Value.CurvePoint.DistanceToSquared(point3D) < Tolerance.SnapSquared)
            {
                V = new LengthParameter(intersectingSegment.EndNode.Value.VPos.Expression);
            }
            else
            {
                V = new LengthParameter(point3D.GetCoordinate(segment.ParentPanel.VAxis()));
            }

            Point = point3D;
        }

        /// <summary>
        /// Delegates using the segment wrapped by the TempUVSegment, with no given expressions.
        /// </summary>
        private UVSegmentIntersectionPoint(Point3D point3D, UVSegment segment, TempUVSegment intersectingSegment) 
            : this(point3D, segment, intersectingSegment.Segment, null, null)
        {

        }

        /// <summary>
        /// With no intersecting segment and no given values, the result is the segment's own
        /// constant expressions where present, and plain coordinates otherwise.
        /// </summary>
        internal static UVSegmentIntersectionPoint Create(Point3D? point, UVSegment segment)
        {
            if (point != null)
            {
                return new UVSegmentIntersectionPoint(point.Value, segment, null, null, null);
            }
            return null;
        }

        /// <summary>
        /// givenU and givenV rank below the segment's constant expressions, so each takes effect
        /// only on an axis where the segment is not constant.
        /// </summary>
        internal static UVSegmentIntersectionPoint Create(Point3D? point, UVSegment segment, string givenU, string givenV)
        {
            if (point != null)
            {
                return new UVSegmentIntersectionPoint(point.Value, segment, null, givenU, givenV);
            }
            return null;
        }

        internal static UVSegmentIntersectionPoint Create(Point3D? point, UVSegment segment, UVSegment intersectingSegment)
        {
            if (point != null)
            {
                return new UVSegmentIntersectionPoint(point.Value, segment, intersectingSegment, null, null);
            }
            return null;
        }

        internal static UVSegmentIntersectionPoint Create(Point3D? point, UVSegment segment, GeneralPanel3DBase intersectingPanel)
        {
            if (point != null)
            {
                return new UVSegmentIntersectionPoint(point.Value, segment, null, null, null);
            }
            return null;
        }

        internal static UVSegmentIntersectionPoint Create(Point3D? point, UVSegment segment, TempUVSegment intersectingSegment)
        {
            if (point != null)
            {
                return new UVSegmentIntersectionPoint(point.Value, segment, intersectingSegment);
            }
            return null;
        }


    }
}
