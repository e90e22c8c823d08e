/*
 * Mutable value type describing one transformation by type, vector and intersect-plane axis.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Parser;

public struct TransformationData
{
    public EnumTransformationType Type;
    public Vector3D TransformationVector;
    public EnumIntersectPlane Axis;
}
