/*
 * Maps UV to world X and Z. When _axis is Y, the 3D point sits at Y = _value. Otherwise it is
 * found on Surfaces by cutting them with the plane X = U and locating Z = V on the resulting
 * curve. Point3DToUV simply drops Y.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TransformFunctionXZ : TransformFunctionUv3D
    {
        public override Point3D UVToPoint3D(PointUV pUv)
        {
            if (_axis == EnumIntersectPlane.Y)
            {
                return new Point3D(pUv.U, _value, pUv.V);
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

            // At least two points are needed to build segments. Fewer, or a missing Z crossing
            // below, yields default(Point3D) rather than an undefined marker.
            if (c.CurvePoints.Count < 2)
            {
                return default(Point3D);
            }

            c.CreateCurveSegments();
            var cp = c.IntersectAxis(EnumIntersectPlane.Z, pUv.V);
            if (cp == null)
            {
                return default(Point3D);
            }

            return cp.Point3D;
        }

        public override PointUV Point3DToUV(Point3D p3D)
        {
            return new PointUV(p3D.X, p3D.Z);
        }

        public override bool CanSurfaceUseTransformation(Surface surface)
        {
            if (surface == null)
            {
                return false;
            }

            var acisUVPlane = surface.GetSuitableAcisUVPlane();
            // A surface qualifies only when its suitable UV plane is XZ, _axis is Y, and _value
            // falls inside the surface's Y bounding range, ends included.
            return acisUVPlane == EnumUVPlane.XZ && _axis == EnumIntersectPlane.Y && surface.BoundingBox.MaxPoint.Y >= _value && surface.BoundingBox.MinPoint.Y <= _value;
        }

        public TransformFunctionXZ(List<Surface> surfaces)
            : base(surfaces)
        {
        }
    }
}
