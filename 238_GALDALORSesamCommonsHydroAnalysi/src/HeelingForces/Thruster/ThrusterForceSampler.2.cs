/*
 * Derives thruster heeling moments from wind heeling results that were already computed. Sample
 * takes a GZ result set and one wind result per angle. For each angle it rebuilds the floating
 * position, either by interpolating heel, trim, yaw, waterline height and displacement weight over
 * the GZ results when there are several, or by reusing the single GZ result, and then calls
 * SampleOne. SampleOne turns the wind moment into a force input for the thruster model, gets the
 * thruster force and its vertical lever, and raises the callback through OnSampled. Missing
 * centers or levers in the wind results are filled in with the projected-area integrator.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.Thruster
{
    /// <summary>
    /// Calculates thruster forces 
    /// </summary>
    public class ThrusterForceSampler : HeelingForceSampler<ThrusterForceResult>
    {
        /// <summary>
        /// Required for sampling; Sample throws if it is null.
        /// </summary>
        private readonly IThrusterModel thrusterModel;
        /// <summary>
        /// Needed whenever a wind result lacks a defined center of lateral resistance or has a NaN
        /// lever.
        /// </summary>
        private readonly IProjectedAreaIntegrator areaIntegrator;

        public ThrusterForceSampler(IThrusterModel thrusterModel,
                                   IProjectedAreaIntegrator areaIntegrator,
                                   Action<ThrusterForceResult> callback) : base(callback)
        {
            License.Check(LicenseKeys.Hydro);

            this.thrusterModel = thrusterModel;
            this.areaIntegrator = areaIntegrator;
        }

        public ThrusterForceResult[] Sample(GzSampler.ResultSet gzResultSet, HeelingForceResult[] windHeelingResults)
        {
            if (thrusterModel == null)
            {
                throw new InvalidOperationException("No thruster model set");
            }

            // There is one result per wind heeling result, in the same order. Each index is
            // written by exactly one call of sample, so the parallel loop needs no locking.
            var results = new ThrusterForceResult[windHeelingResults.Length];
            var rotationAxisAzimuthAngle = gzResultSet.RotationAxis.ToAzimuth();
            Action<int> sample;
            if (gzResultSet.Results.Length > 1)
            {
                // Null GZ entries are dropped before the interpolations are built; every
                // interpolation is keyed by angle of rotation.
                var gzResults = gzResultSet.Results.Where(r => r != null).ToArray();
                var displacementWeightInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.DisplacementWeight);
                var heelInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Heel);
                var trimInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Trim);
                var yawInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Yaw);
                var zwlInterpolation = Interpolation.Create(gzResults, r => r.AngleOfRotation, r => r.Zwl);

                sample = i =>
                {
                    var rotationAngle = windHeelingResults[i].AngleOfRotation;
                    var displacementWeight = displacementWeightInterpolation.GetValueAt(rotationAngle);
                    var heel = heelInterpolation.GetValueAt(rotationAngle);
                    var trim = trimInterpolation.GetValueAt(rotationAngle);
                    var yaw = yawInterpolation.GetValueAt(rotationAngle);
                    var zwl = zwlInterpolation.GetValueAt(rotationAngle);
                    var inputToGlobalTransform = TransformationHelper.CreateInputToGlobalTransform(heel, trim, yaw, zwl);

                    results[i] = SampleOne(rotationAxisAzimuthAngle, rotationAngle, inputToGlobalTransform, windHeelingResults[i], displacementWeight);
                };
            }
            else
            {
                sample = i =>
                {
                    var rotationAngle = windHeelingResults[i].AngleOfRotation;
                    // With a single GZ result, the position and displacement weight are the same
                    // for every angle; only the rotation angle varies.
                    var displacementWeight = gzResultSet.Results[0].DisplacementWeight;
                    var heel = gzResultSet.Results[0].Heel;
                    var trim = gzResultSet.Results[0].Trim;
                    var yaw = gzResultSet.Results[0].Yaw;
                    var zwl = gzResultSet.Results[0].Zwl;
                    var inputToGlobalTransform = TransformationHelper.CreateInputToGlobalTransform(heel, trim, yaw, zwl);

                    results[i] = SampleOne(rotationAxisAzimuthAngle, rotationAngle, inputToGlobalTransform, windHeelingResults[i], displacementWeight);
                };
            }

            // When Parallelize is set, samples run on Parallel.For, so OnSampled may be called
            // from several threads and in no fixed order.
            if (!Parallelize)
            {
                for (var i = 0; i < windHeelingResults.Length; i++)
                {
                    sample(i);
                }
            }
            else
            {
                Parallel.For(0, windHeelingResults.Length, sample);
            }

            return results;
        }

        private ThrusterForceResult SampleOne(double rotationAxisAzimuthAngle,
                                              double rotationAngle, 
                                              Matrix3D inputToGlobalTransform,
                                              HeelingForceResult windHeelingResult,                                               
                                              double displacementWeight)
        {
            if (double.IsNaN(rotationAxisAzimuthAngle))
            {
                throw new ArgumentOutOfRangeException(nameof(rotationAxisAzimuthAngle), "The rotation axis azimuth angle must be specified.");
            }

            // Fails early when no center is known and there is nothing that could compute one.
            if (Point3D.IsUndefined(windHeelingResult.CenterOfLateralResistance) && areaIntegrator == null)
            {
                throw new ArgumentException("Center of underwater area is undefined and no area integrator is set", nameof(windHeelingResult));
            }

            var windAzimuth = GetWindAzimuthAngle(rotationAxisAzimuthAngle);
            
            var centerOfLateralResistance = windHeelingResult.CenterOfLateralResistance;
            var leverToCenterOfLateralResistance = windHeelingResult.LeverToCenterOfLateralResistance;
            // The integrator runs at most once per sample, and its output is used only for the
            // values that are missing.
            if (Point3D.IsUndefined(centerOfLateralResistance) || double.IsNaN(leverToCenterOfLateralResistance))
            {
                var integratorResult = areaIntegrator.Integrate(inputToGlobalTransform, windAzimuth);
                if (Point3D.IsUndefined(centerOfLateralResistance))
                {
                    centerOfLateralResistance = integratorResult.CenterOfAreaBelow;
                }
                if (double.IsNaN(leverToCenterOfLateralResistance))
                {
                    // Global Z component of the offset from the center of lateral resistance to
                    // the center of the area above, the same lever the projected-area wind sampler
                    // uses.
                    leverToCenterOfLateralResistance = inputToGlobalTransform.Transform(integratorResult.CenterOfAreaAbove -
                                                                                        centerOfLateralResistance)
                                                                             .Z;
                }
            }

            // Moment divided by lever gives a force, which is passed to the thruster model as
            // forceArm. Example: a wind moment of 1000 over a lever of 10 gives 100.
            var forceArm = windHeelingResult.HeelingMoment / leverToCenterOfLateralResistance;
            var thrusterForce = thrusterModel.GetThrusterForce(inputToGlobalTransform, forceArm);
            var lever = thrusterModel.GetVerticalLever(inputToGlobalTransform, centerOfLateralResistance);
            // The thruster force times the model's vertical lever gives the moment; the arm then
            // divides by displacement weight, as in the wind samplers.
            var heelingMoment = lever * thrusterForce;
            var heelingArm = heelingMoment / displacementWeight;

            var ret = new ThrusterForceResult
            {
                AngleOfRotation = rotationAngle,
                HeelingArm = heelingArm,
                HeelingMoment = heelingMoment,
                CenterOfLateralResistance = windHeelingResult.CenterOfLateralResistance,
                LeverToCenterOfLateralResistance = lever,
                ThrusterForce = thrusterForce
            };

            OnSampled(ret);
            return ret;
        }
    }
}
