/*
 * Curve with start and end points and a point lookup by length from a given point.
 */
using HGLA.Base.Geometry;

namespace HGLA.Base.Geometry
{
    public interface ICurve
    {
        Vector3d End { get; }
        Vector3d Start { get; }
        Vector3d GetPointAtLength(float length, Vector3d from);
    }
}
