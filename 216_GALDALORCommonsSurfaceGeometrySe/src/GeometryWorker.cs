using System.ComponentModel;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    /// <summary>
    /// A background worker of the geometry service: it tells which task it is running, and
    /// that it has left its loop.
    /// </summary>
    public class GeometryWorker : BackgroundWorker
    {
        public IGeometryAsyncTask CurrentTask { get; set; }

        public bool IsTerminated { get; set; }
    }
}
