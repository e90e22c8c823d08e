/*
 * Suspends geometry building on a surface for the life of the scope, so a using block pairs Begin
 * and EndSuspendBuildGeometry; a null surface does nothing.
 */
using System;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class SuspendBuildGeometryScope : IDisposable
    {
        private readonly SurfaceConceptBase _surface;

        public SuspendBuildGeometryScope(SurfaceConceptBase surface)
        {
            _surface = surface;
            _surface?.BeginSuspendBuildGeometry();
        }

        public void Dispose()
        {
            _surface?.EndSuspendBuildGeometry();
        }
    }
}
