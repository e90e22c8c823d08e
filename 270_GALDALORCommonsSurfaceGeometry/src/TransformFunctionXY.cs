/*
 * Maps UV to world X and Y. When _axis is Z, the 3D point sits at Z = _value. Otherwise it is
 * found on Surfaces by cutting them with the plane X = U and locating Y = V on the resulting
 * curve. Point3DToUV simply drops Z.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TransformFunctionXY : TransformFunctionUv3D
    {
        public override Point3D UVToPoint3D(PointUV pUv)
        {
            if (_axis == EnumIntersectPlane.Z)
            {
                return new Point3D(pUv.U, pUv.V, _value);
            }

            Curve c = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false
            };

            // The cut fills c with points where the plane X = U meets the surfaces. Sorting is
            // off, so points keep the order the intersection produced them in.
            IntersectHelper.IntersectPlaneSurfaces(c, new PlaneObject(EnumIntersectPlane.X, pUv.U), Surfaces);

            // At least two points are needed to build segments. Fewer, or a missing Y crossing
            // below, yields default(Point3D) rather than an undefined marker.
            if (c.CurvePoints.Count < 2)
            {
                return default(Point3D);
            }

            c.CreateCurveSegments();
            var cp = c.IntersectAxis(EnumIntersectPlane.Y, pUv.V);
            if (cp == null)
            {
                return default(Point3D);
            }

            return cp.Point3D;
        }

        public override PointUV Point3DToUV(Point3D p3D)
        {
            return new PointUV(p3D.X, p3D.Y);
        }

        public override bool CanSurfaceUseTransformation(Surface surface)
        {
            if (surface == null)
            {
                return false;
            }

            var acisUVPlane = surface.GetSuitableAcisUVPlane();
            // A surface qualifies only when its suitable UV plane is XY, _axis is Z, and _value
            // falls inside the surface's Z bounding range, ends included.
            return acisUVPlane == EnumUVPlane.XY && _axis == EnumIntersectPlane.Z && surface.BoundingBox.MaxPoint.Z >= _value && surface.BoundingBox.MinPoint.Z <= _value;
        }

        public TransformFunctionXY(List<Surface> surfaces)
            : base(surfaces)
        {
        }
    }
}
