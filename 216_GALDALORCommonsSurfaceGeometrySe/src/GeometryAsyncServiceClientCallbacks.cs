/*
 * A remotable callback holder that is passed by reference between application domains. It keeps
 * links to a GeometryAsyncServiceDomain and an AppDomain, forwards job completion to whatever
 * handler is attached to JobCompleted, and counts connections.
 */
using System;
using System.Threading;
using System.Security.Permissions;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    [Serializable]
    public class GeometryAsyncServiceClientCallbacks : MarshalByRefObject
    {
        public delegate void JobCompletedEventHandler(object sender);
        private GeometryAsyncServiceDomain _asyncServiceDomain;
        private AppDomain _appDomain;

        public JobCompletedEventHandler JobCompleted;
        [NonSerialized]
        private int _refCount;

        public GeometryAsyncServiceDomain AsyncServiceDomain
        {
            get { return _asyncServiceDomain; }
            set { _asyncServiceDomain = value; }
        }

        public AppDomain AppDomain
        {
            get { return _appDomain; }
            set { _appDomain = value; }
        }

        public GeometryAsyncServiceClientCallbacks()
        {
            _appDomain = null;
        }

        public void NotifyJobCompletedOld(object sender)
        {
            // The null-conditional call skips notification when no handler is attached.
            JobCompleted?.Invoke(sender);
        }

        /// <summary>
        /// Returning null gives the remoting proxy an infinite lease, so the object is not released
        /// while other domains still hold proxies to it.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // Do not delete this method, and do not set any lease time here, it will cause severe memory leak!
            return null;
        }

        public void AppDomainConnect()
        {
            // Interlocked keeps the count correct when several callers connect at once on
            // different threads.
            Interlocked.Increment(ref _refCount);
        }

    }
}
