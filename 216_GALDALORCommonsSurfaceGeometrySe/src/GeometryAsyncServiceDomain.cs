/*
 * A remotable holder, passed by reference between application domains, that carries the client
 * callback object for async geometry jobs.
 */
using System;
using System.Security.Permissions;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    [Serializable]
    public class GeometryAsyncServiceDomain : MarshalByRefObject
    {

        public GeometryAsyncServiceClientCallbacks ClientCallbacks { get; set; }

        public GeometryAsyncServiceDomain()
        {

        }

    }
}
