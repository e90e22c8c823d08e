/*
 * Maps UV to world Y and Z. When _axis is X, the 3D point sits at X = _value. Otherwise it is
 * found on Surfaces by cutting them with the plane Y = U and locating Z = V on the resulting
 * curve. Point3DToUV simply drops X. The value constructor fixes the X = _value case directly
 * without supplying surfaces.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TransformFunctionYZ : TransformFunctionUv3D
    {
        public override Point3D UVToPoint3D(PointUV pUv)
        {
            if (_axis == EnumIntersectPlane.X)
            {
                return new Point3D(_value, pUv.U, pUv.V);
            }

            Curve c = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false
            };

            // The cut fills c with points where the plane Y = U meets the surfaces. Sorting is
            // off, so points keep the order the intersection produced them in.
            IntersectHelper.IntersectPlaneSurfaces(c, new PlaneObject(EnumIntersectPlane.Y, pUv.U), Surfaces);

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
            return new PointUV(p3D.Y, p3D.Z);
        }

        public override bool CanSurfaceUseTransformation(Surface surface)
        {
            if (surface == null)
            {
                return false;
            }

            var acisUVPlane = surface.GetSuitableAcisUVPlane();
            // A surface qualifies only when its suitable UV plane is YZ, _axis is X, and _value
            // falls inside the surface's X bounding range, ends included.
            return acisUVPlane == EnumUVPlane.YZ && _axis == EnumIntersectPlane.X && surface.BoundingBox.MaxPoint.X >= _value && surface.BoundingBox.MinPoint.X <= _value;
        }

        public TransformFunctionYZ(List<Surface> surfaces)
            : base(surfaces)
        {
        }

        /// <summary>
        /// Sets _axis to X so UVToPoint3D takes the direct branch; for example, value 2 maps UV (3,
        /// 4) to (2, 3, 4).
        /// </summary>
        public TransformFunctionYZ(double value)
        {
            _axis = EnumIntersectPlane.X;
            _value = value;
        }
    }
}
