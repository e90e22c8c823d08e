/*
 * Contract for samplers that turn a GZ result set, a rotation axis azimuth and optional angles
 * into heeling force results; the result type is covariant.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public interface IWindHeelingForceSampler<out TOut> where TOut:HeelingForceResult
    {
        TOut [] Solve(GzSampler.ResultSet gzResultSet, double rotationAxisAzimuthAngle, IEnumerable<double> anglesToSample = null);
    }
}
