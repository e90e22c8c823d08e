/*
 * A read-only view of a surface: counted points and normals by index, and counted faces returned
 * as integer arrays with their sizes.
 */
using System;

namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
    public interface ISurfaceDescription
    {
        UInt32 PointCount { get; }
        UInt32 FaceCount { get; }
        Point3D GetPoint(UInt32 index);
        Vector3D Normal(UInt32 index);
        Int32[] Face(UInt32 index);
        UInt32 FaceSize(UInt32 index);
    }
}
