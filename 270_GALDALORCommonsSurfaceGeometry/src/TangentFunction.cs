using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The tangent function
    /// </summary>
    [Serializable]
    public class TangentFunction : Curve
    {

        /// <summary>
        /// Gets or sets the parent curve.
        /// </summary>
        /// <value>
        /// The parent curve.
        /// </value>
        public Curve ParentCurve { get; set; }


        /// <summary>
        /// Gets the curve point from a curve.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns></returns>
        public CurvePoint CurvePointFromCurve(Curve curve)
        {
            // Starts at the origin and only X and Y are filled in below, so Z stays 0, and a
            // CurvePlane not handled by the switch returns the origin itself.
            CurvePoint cp = new CurvePoint(new Point3D(0.0,0.0,0.0));
            // Without an intersection with ParentCurve there is no position to report, so null is
            // returned instead of a point.
            CurvePoint otherCp = curve.IntersectProjection(ParentCurve);
            if (otherCp == null)
            {
                return null;
            }
            // The tangent is taken on the given curve at the intersection point, not on
            // ParentCurve.
            Vector3D tangentVector = (Vector3D)curve.GetDirectionVector(otherCp.Point3D);
            switch (CurvePlane)
            {
                // Each T plane pairs one axis with the plane at right angles to it: XT uses X with
                // the angle in YZ, YT uses Y with XZ, and ZT uses Z with XY. For example, π/4
                // radians is stored as 45.
                case EnumProjection.XT:
                    cp.X = otherCp.X;
                    cp.Y = (tangentVector.Angle2D(EnumProjection.YZ) * 180.0 / Math.PI);//Y coord is the angle (converted to degrees), and the X coord is the distance along the curve.
                    break;
                case EnumProjection.YT:
                    cp.X = otherCp.Y;
                    cp.Y = (tangentVector.Angle2D(EnumProjection.XZ) * 180.0 / Math.PI);
                    break;
                case EnumProjection.ZT:
                    cp.X = otherCp.Z;
                    cp.Y = (tangentVector.Angle2D(EnumProjection.XY) * 180.0 / Math.PI);
                    break;

            }
            return cp;
        }

        /// <summary>
        /// Gets the tangent vector. Not used.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>
        /// Zero
        /// </returns>
        public Vector3D GetTangentVector(CurvePoint point)
        {
            return new Vector3D(0.0,0.0,0.0);
        }

    }

}
