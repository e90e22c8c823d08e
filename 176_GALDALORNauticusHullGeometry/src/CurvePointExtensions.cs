/*
 * Projects 3D curve points and vectors onto a 2D Point by keeping the two coordinates of the
 * chosen plane: YZ gives (Y, Z), XZ gives (X, Z) and XY gives (X, Y).
 */
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System.Windows;
using System;

namespace GALDALOR.Nauticus.HullGeometry
{
    internal static class CurvePointExtensions
    {
        public static Point ToPoint2D(this CurvePoint pt, EnumProjection projectionPlane)
        {
            if (projectionPlane == EnumProjection.YZ) return new Point(pt.Y, pt.Z);
            if (projectionPlane == EnumProjection.XZ) return new Point(pt.X, pt.Z);
            if (projectionPlane == EnumProjection.XY) return new Point(pt.X, pt.Y);
            // Any other projection value throws, so callers must pass one of the three planes.
            throw new Exception("unknown projection");
        }
        public static Point ToPoint2D(this Vector3D vec, EnumProjection projectionPlane)
        {
            if (projectionPlane == EnumProjection.YZ) return new Point(vec.Y, vec.Z);
            if (projectionPlane == EnumProjection.XZ) return new Point(vec.X, vec.Z);
            if (projectionPlane == EnumProjection.XY) return new Point(vec.X, vec.Y);
            throw new Exception("unknown projection");
        }
    }
}
