/*
 * Turns each GZ result, together with the wind heeling result at the same index, into a thruster
 * force result using the thruster model from ModelProvider. Sample walks the GZ results by index,
 * so windHeelingResults must hold at least as many entries as there are GZ results, in the same
 * order. A NaN wind heeling moment carries through as a result whose force, moment and thruster
 * force are all NaN.
 */
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.Thruster
{
    [PublicAPI]
    public class ThrusterForceSampler : HeelingForceSampler<ThrusterForceResult>
    {
        /// <summary>
        /// Samples the thruster force for each result in the GZ result set.
        /// </summary>
        /// <param name="gzResultSet">The GZ result set.</param>
        /// <param name="windHeelingResults">The wind heeling results, one per GZ result.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ThrusterForceResult [] Sample(GzSampler.ResultSet gzResultSet, HeelingForceResult [] windHeelingResults)
        {
            // There is one result per GZ result, so an empty set gives an empty array.
            var results = new ThrusterForceResult[gzResultSet.Results.Count];

            for (int i = 0; i < results.Length; ++i)
            {
                // Wind result i is taken as belonging to GZ result i. A shorter wind array throws
                // IndexOutOfRangeException.
                results[i] = SampleOne(gzResultSet.RotationAxis.AzimuthAngle, gzResultSet.Results[i].DisplacementResult.RotationAngle,
                                       gzResultSet.Results[i].DisplacedInputToGlobalTransform, windHeelingResults[i],
                                       gzResultSet.Results[i].DisplacementResult.HydrostaticState.Weight);
            }

            return results;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private ThrusterForceResult SampleOne(double rotationAxisAzimuthAngle, double rotationAngle, Matrix3D inputToGlobalTransform, HeelingForceResult windHeelingResult, double displacementWeight)
        {
            // On a NaN moment the thruster model is not consulted, and the centre of lateral
            // resistance is left unset.
            if (double.IsNaN(windHeelingResult.WindHeelingMoment))
            {
                return new ThrusterForceResult
                       {
                           Angle = rotationAngle,
                           AngleOfAttack = rotationAngle,
                           RotationAngle = rotationAngle,
                           LoadCase = null,
                           WindForce = double.NaN,
                           WindHeelingMoment = double.NaN,
                           ThrusterForce = double.NaN,
                           Weight = displacementWeight,
                       };
            }
            

            // The thruster force depends on the displaced transform and on the wind force at this
            // angle.
            var thrusterForce = ModelProvider.ThrusterModel.GetThrusterForce(inputToGlobalTransform, windHeelingResult.WindForce);

            // The reported heeling moment is the wind moment multiplied by the thruster force; for
            // example, 11000 times 0.5 gives 5500. Wind force and centre of lateral resistance
            // pass through unchanged.
            return new ThrusterForceResult
            {
                Angle = rotationAngle,
                AngleOfAttack = rotationAngle,
                RotationAngle = rotationAngle,
                LoadCase = null,
                WindForce = windHeelingResult.WindForce,
                WindHeelingMoment = windHeelingResult.WindHeelingMoment * thrusterForce,
                ThrusterForce = thrusterForce,
                Weight = displacementWeight,
                CenterOfLateralResistance=windHeelingResult.CenterOfLateralResistance
            };
        }
    }
}
