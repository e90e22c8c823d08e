/*
 * A curve snap target that also returns a curve built from two points, a web stiffener, and u and
 * v axes.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IStiffenerSnappableTo : ICurveSnappableTo
    {
        Curve GetCurveWithOffset(Point3D point, Point3D otherPoint, IStiffener webStiffener, EnumCoordinate uAxis, EnumCoordinate vAxis);
    }
}
