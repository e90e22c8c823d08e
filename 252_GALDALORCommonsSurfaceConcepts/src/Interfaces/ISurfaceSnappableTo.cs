/*
 * A contract for snap targets that exposes a single read-only Surface.
 */
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface ISurfaceSnappableTo
    {
        Surface Surface { get; }
    }
}
