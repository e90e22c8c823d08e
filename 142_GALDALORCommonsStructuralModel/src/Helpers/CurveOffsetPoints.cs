using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// A point of a curve moved along a direction by a distance (the top line of a girder web
    /// offset from its trace on the panel).
    /// </summary>
    public class CurveOffsetPoint
    {
        public CurveOffsetPoint(CurvePoint originalPoint, Vector3D offsetVectorNormalized, double offsetValue)
        {
            OriginalPoint = originalPoint;
            OffsetVectorNormalized = offsetVectorNormalized;
            OffsetPoint = originalPoint.Point3D + offsetVectorNormalized * offsetValue;
        }

        public CurvePoint OriginalPoint { get; }

        public Vector3D OffsetVectorNormalized { get; }

        public Point3D OffsetPoint { get; }
    }

    /// <summary>
    /// The offset points of a curve, in curve order.
    /// </summary>
    public class CurveOffsetPoints : List<CurveOffsetPoint>
    {
        /// <summary>
        /// The curve through the offset points, in their order.
        /// </summary>
        public Curve GetCurve()
        {
            var curve = new Curve
            {
                ProjectionPlane = EnumProjection.Undefined,
                CurvePlane = EnumProjection.Undefined,
                DoSortCurvePoints = false
            };
            curve.CurvePoints.AddRange(this.Select(p => new CurvePoint(p.OffsetPoint)));
            curve.CreateCurveSegments();
            return curve;
        }
    }
}
