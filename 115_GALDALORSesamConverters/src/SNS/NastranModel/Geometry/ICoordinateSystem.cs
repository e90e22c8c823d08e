/*
 * Coordinate system contracts: a system converts global vectors to local and local points to
 * global, and a provider looks a system up by integer id.
 */
using GALDALOR.Commons.Geometry;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry
{
    public interface ICoordinateSystem
    {
        Vector3D TransformFromGlobalToLocal(Vector3D vector);
        Point3D TransformFromLocalToGlobal(Point3D point);
    }

    public interface ICoordinateSystemProvider
    {
        ICoordinateSystem GetCordinateSystem(int id);
    }
}
