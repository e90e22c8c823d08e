/*
 * Returns the vector between two points given by their external ids.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Geometry;

public interface IVectorFromPoints
{
    Vector3D GetVectorBetweenPoints(int externalId1, int externalId2);
}
