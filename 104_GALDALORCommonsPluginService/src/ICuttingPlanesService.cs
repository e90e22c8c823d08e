/*
 * Contract for a service holding an enabled flag and a set of planes that callers can read,
 * replace or reset.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Plugin.Service
{
    public interface ICuttingPlanesService
    {
        bool IsEnabled { get; set; }

        IEnumerable<Plane> GetCuttingPlanes();

        void SetCuttingPlanes(IEnumerable<Plane> planes);
        void Reset();
    }
}
