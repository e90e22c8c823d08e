/*
 * A unit of asynchronous geometry work that carries untyped data, a job kind and a completion
 * flag, and raises TaskComplete with itself as the sender.
 */
using System.Collections.Concurrent;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    public class GeometryAsyncTask : IGeometryAsyncTask
    {
        public object TaskData { get; set; }

        public EnumGeometryAsyncType GeometryAsyncType { get; set; }

        public bool IsComplete { get; set; }

        public event AsyncTaskCompleteHandler TaskComplete;


        /// <summary>
        /// This does not set IsComplete, so callers must set that flag themselves.
        /// </summary>
        public void NotifyTaskComplete()
        {
            TaskComplete?.Invoke(this);
        }

        public GeometryAsyncTask()
        {

        }
    }
}
