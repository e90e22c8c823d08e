/*
 * Shared driver for the wind heeling samplers. Solve picks the rotation angles, finds the floating
 * position and displacement weight for each, builds an input-to-global transform and calls the
 * subclass's Sample, optionally in parallel. With several GZ results the position is interpolated
 * over their angles of rotation; with one it is held constant. Every sample passes through
 * SampleAndInvokeCallback, so the callback fires once per result.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    public abstract class WindHeelingForceSamplerBase<TOut>: HeelingForceSampler<TOut>, IWindHeelingForceSampler<TOut>
        where TOut: HeelingForceResult
    {
        /// <summary>
        /// Solve passes the azimuth through unchanged, so the NaN check is left to each
        /// implementation.
        /// </summary>
        protected abstract TOut Sample(double rotationAxisAzimuthAngle, double rotationAngle,
                                         Matrix3D inputToGlobalTransform, double displacementWeight);

        protected WindHeelingForceSamplerBase(Action<TOut> callback) : base(callback)
        {
            // The license check runs in the base constructor, so every derived sampler performs
            // it.
            License.Check(LicenseKeys.Hydro);
        }

        public TOut[] Solve(GzSampler.ResultSet gzResultSet, double rotationAxisAzimuthAngle, 
                            System.Collections.Generic.IEnumerable<double> anglesToSample = null)
        {
            // A null set and an empty Results array are both rejected here.
            if (gzResultSet == null || gzResultSet.Results.Length == 0)
            {
                throw new ArgumentException("Empty gz result set", nameof(gzResultSet));
            }

            // Without explicit angles, the angles of the non-null GZ results are sampled in order.
            // Explicit angles may fall between them and are then interpolated when there is more
            // than one GZ result.
            var angles = anglesToSample == null ? gzResultSet.Results.Where(r => r != null).Select(r => r.AngleOfRotation).ToArray() : anglesToSample.ToArray();

            var results = new TOut[angles.Length];
            Action<int> sample;
            if (gzResultSet.Results.Length > 1)
            {
                var gzResults = gzResultSet.Results.Where(r => r != null).ToArray();
                var displacementWeightInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.DisplacementWeight);
                var heelInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Heel);
                var trimInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Trim);
                var yawInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Yaw);
                var zwlInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Zwl);

                var heelSamples = new double[angles.Length];
                var trimSamples = new double[angles.Length];
                var yawSamples = new double[angles.Length];
                var zwlSamples = new double[angles.Length];
                var displacementWeightSamples = new double[angles.Length];
                // Interpolated values are computed serially before sampling starts, so the
                // sampling lambda only reads these arrays by index.
                for (var i = 0; i < angles.Length; i++)
                {
                    var angle = angles[i];
                    displacementWeightSamples[i] = displacementWeightInterpolation.GetValueAt(angle);
                    heelSamples[i] = heelInterpolation.GetValueAt(angle);
                    trimSamples[i] = trimInterpolation.GetValueAt(angle);
                    yawSamples[i] = yawInterpolation.GetValueAt(angle);
                    zwlSamples[i] = zwlInterpolation.GetValueAt(angle);
                }
                
                sample = i =>
                {
                    var angle = angles[i];
                    var displacementWeight = displacementWeightSamples[i];
                    var heel = heelSamples[i];
                    var trim = trimSamples[i];
                    var yaw = yawSamples[i];
                    var zwl = zwlSamples[i];
                    var inputToGlobal = TransformationHelper.CreateInputToGlobalTransform(heel, trim, yaw, zwl);
                    
                    results[i] = SampleAndInvokeCallback(rotationAxisAzimuthAngle, angle, inputToGlobal, displacementWeight);
                };
            }
            else
            {
                sample = i =>
                {
                    var angle = angles[i];
                    // Single-result case: the same heel, trim, yaw, waterline and weight serve
                    // every requested angle.
                    var displacementWeight = gzResultSet.Results[0].DisplacementWeight;
                    var heel = gzResultSet.Results[0].Heel;
                    var trim = gzResultSet.Results[0].Trim;
                    var yaw = gzResultSet.Results[0].Yaw;
                    var zwl = gzResultSet.Results[0].Zwl;
                    var inputToGlobal = TransformationHelper.CreateInputToGlobalTransform(heel, trim, yaw, zwl);

                    results[i] = SampleAndInvokeCallback(rotationAxisAzimuthAngle, angle, inputToGlobal, displacementWeight);
                };
            }

            if (!Parallelize)
            {
                // The sequential path fires callbacks in angle order. The parallel path gives no
                // such order, but each result still lands at its angle's index.
                for (var i=0; i<angles.Length; i++)
                {
                    sample(i);

                }
            }
            else
            {
                Parallel.For(0, angles.Length, sample);
            }

            return results;
        }

        /// <summary>
        /// Keeps sampling and notification together, so the callback sees each result exactly once,
        /// whichever loop runs it.
        /// </summary>
        private TOut SampleAndInvokeCallback(double rotationAxisAzimuthAngle, double rotationAngle,
                                         Matrix3D inputToGlobalTransform, double displacementWeight)
        {
            var wind = Sample(rotationAxisAzimuthAngle, rotationAngle, inputToGlobalTransform, displacementWeight);
            OnSampled(wind);
            return wind;
        }
    }
}
