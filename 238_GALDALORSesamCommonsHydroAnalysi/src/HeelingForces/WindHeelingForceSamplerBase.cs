/*
 * Base for wind samplers. Solve picks which GZ results to sample: either all of them, or the
 * nearest one for each requested angle. For each chosen result it hands the rotation angle,
 * displaced transform and weight to the subclass's Sample. Results come back in the order of the
 * chosen indices, and the same index can be chosen more than once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    /// <typeparam name="TOut">The type of the out.</typeparam>
    [PublicAPI]
    public abstract class WindHeelingForceSamplerBase<TOut>:HeelingForceSampler<TOut> , IWindHeelingForceSampler<TOut> where TOut:HeelingForceResult
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TOut [] Solve(GzSampler.ResultSet gzResultSet, double rotationAxisAzimuthAngle, IEnumerable<double> anglesToSample = null)
        {
            IEnumerable<int> subset;
        
            // Without requested angles, every GZ result is sampled in order.
            if (anglesToSample == null)
            {
                subset = Enumerable.Range(0, gzResultSet.Results.Count).ToArray();
            }
            else
            {
                // An empty GZ set returns an empty array at once.
                if (gzResultSet.Results.Count==0)
                    return new TOut[0];
                var angLength = anglesToSample.OfType<double>().Count();
                var rotSteps = gzResultSet.RotationAxis.Angles.Length;
                // deltaRotAng maps requested values onto GZ indices; with 11 GZ angles and 6
                // requested angles it is 10/5 = 2. With one requested angle the divisor is zero,
                // so the ratio becomes infinite or NaN.
                var deltaRotAng = (rotSteps - 1.0) / (angLength - 1.0);
                subset = anglesToSample.OfType<double>().Select(input =>
                {
                    var divided = (int)(input / deltaRotAng);
                    // Example with deltaRotAng 2: input 3 gives divided 1, and 3−2 = 1 is not less
                    // than 4−3 = 1, so index 2 is chosen, meaning ties round up. The index is then
                    // clamped to the last GZ result.
                    return Math.Min(gzResultSet.Results.Count - 1,
                                    divided == angLength - 1
                                   ? divided
                                   : input - divided * deltaRotAng < (divided + 1) * deltaRotAng - input
                                       ? divided
                                       : divided + 1);
                }).ToArray();
            }

            // Each chosen index is sampled with the azimuth passed by the caller, not the GZ set's
            // own axis.
            return subset.Select(i => SampleAndInvokeCallback(rotationAxisAzimuthAngle, gzResultSet.Results[i].DisplacementResult.RotationAngle,
                                                              gzResultSet.Results[i].DisplacedInputToGlobalTransform, gzResultSet.Results[i].DisplacementResult.HydrostaticState.Weight))
                         .ToArray();
        }


        /// <summary>
        /// Returns the subclass's Sample result directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TOut SampleAndInvokeCallback(double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            TOut result = Sample(rotationAxisAzimuthAngle, rotationAngle, inputToGlobalTransform, displacementWeight);
            return result;
        }
    }
}
