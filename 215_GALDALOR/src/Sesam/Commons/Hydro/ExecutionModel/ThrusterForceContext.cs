/*
 * Computes the heeling moment that a thruster produces against the wind for each sampled angle.
 * Calculate converts the wind results into the plain SI numbers the thruster sampler expects and
 * runs that sampler with an area integrator over the structure model. It then converts each
 * thruster result back into a HeelingMomentResult that holds only angle, moment and arm.
 * ThrusterModel must be set and is handed to the sampler unchanged. Resolution only thins out the
 * progress callbacks and never changes the computed values. The class is XML serialisable, with
 * SingleThrusterModel registered as a known ThrusterModel subtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.Thruster;
using GALDALOR.Sesam.Commons.Quantities;
using ResultSet = GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler.ResultSet;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Context for calculating heeling moments due to thruster activation. When activated to counter a gust force (G.105 SDC),
    /// the thruster will produce a force acting on the vessel that counteracts the heeling moment arising due to the gust
    /// which if accounted for will normally result in a smaller heeling moment and thus a greater stability.
    /// </summary>
    /// <remarks>
    /// The reference point for the thruster is by convention the perpendicular to the thruster axis that goes through the
    /// center of the propeller, i.e., the point the regulations define as the "3D center of lateral resistance".
    /// </remarks>
    [Serializable]
    [XmlInclude(typeof(SingleThrusterModel))]
    [XmlType]
    public class ThrusterForceContext
    {
        /// <summary>
        /// Specifies the thruster model.
        /// </summary>
        public ThrusterModel ThrusterModel { get; set; }

        /// <summary>
        /// Gets or sets the number of callbacks, allowing for live updating the vessel model  visualization and other gui functions during calculations.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// Calculates the heeling moment due to the activation of all thrusters on the vessel. The G.105 SDC requires all
        /// thrusters to be activated at full power to counter the wind force acting on the vessel at the lateral center
        /// of resistance. Thrusters are supposed to be activated gradually, one at a time, starting with the most
        /// favourable thruster, where the most favourable thruster is the one that produces the greatest geometric heeling
        /// moment strength, Mth, but it is impractical (or simply not possible) to calculate which thruster a priori is the
        /// one that produces the maximum heeling moment strength. Hence, this method will just calculate the heeling moment
        /// as if all thrusters were activated simultaneously, resulting in a smaller heeling moment, or possibly a higher
        /// stability, without having to deal with the added complexity of considering the thruster activation sequence.
        /// </summary>
        /// <param name="rotationAngles">The hull rotation angles to sample.</param>
        /// <param name="gzResults">The GZ sampling results.</param>
        /// <param name="windResults">The results calculated by a <see cref="WindHeelingMomentsContext"/>.</param>
        /// <param name="structureModel">The structure model to use.</param>
        /// <param name="lengthUnit">The length unit to use in all results.</param>
        /// <param name="torqueUnit">The torque unit to use in all results.</param>
        /// <param name="parallelize">Indicates whether to parallelize the calculation across multiple cores.</param>
        /// <param name="callback">An optional action that will be invoked for each calculated value point.</param>
        /// <returns>All calculated values.</returns>
        public HeelingMomentResult[] Calculate(
            IEnumerable<Angle> rotationAngles,
            ResultSet gzResults,
            HeelingMomentResult[] windResults,
            StructureModel structureModel,
            Length lengthUnit,
            Torque torqueUnit,
            bool parallelize,
            Action<HeelingMomentResult> callback)
        {
            // The sampler works in metres, newtons and degrees; a wind result without a centre of lateral resistance or
            // lever has it found again from the projected area of the structure.
            var windHeelingResults = windResults.Select(
                    w => new HeelingForceResult
                         {
                                 AngleOfRotation = w.AngleOfRotation.ConvertTo(Angle.Degree),
                                 HeelingMoment = w.HeelingMoment.ConvertTo(Torque.NewtonMetre),
                                 CenterOfLateralResistance = w.CenterOfAreaBelow.Equals(default(Position3D)) ? Point3D.Undefined : w.CenterOfAreaBelow.ToPoint3D(Length.Metre),
                                 LeverToCenterOfLateralResistance = w.VerticalDistanceToLateralCenterOfResistance.Equals(default(Length)) ? double.NaN : w.VerticalDistanceToLateralCenterOfResistance.ConvertTo(Length.Metre),
                         }).ToArray();

            // Counts sampled points across all invocations of onSampled; it decides which samples
            // are reported, not which ones are computed.
            var progress = 0;
            // Only the moment, arm and angle are filled, while the centres, areas and vertical
            // distance stay at their defaults. HeelingForceContext keeps the geometry from the
            // wind results and sums only the moments.
            var createResult = new Func<ThrusterForceResult, HeelingMomentResult>(
                    tr => new HeelingMomentResult()
                          {
                                  HeelingMoment = tr.HeelingMoment * Torque.NewtonMetre,
                                  HeelingArm = tr.HeelingArm * Length.Metre,
                                  AngleOfRotation = tr.AngleOfRotation * Angle.Degree,
                          });
            // Reports every Resolution-th sample: with Resolution 5, the 5th, 10th and 15th
            // samples reach the callback, and a Resolution of zero or less turns reporting off.
            // Interlocked.Increment keeps the count exact if samples arrive on several threads
            // while Parallelize is set.
            Action<ThrusterForceResult> onSampled =
                    r =>
                    {
                        var count = Interlocked.Increment(ref progress);
                        if (Resolution > 0 && count % Resolution == 0)
                        {
                            callback?.Invoke(createResult(r));
                        }
                    };

            // The integrator here always uses a resolution of 200, independent of this class's
            // Resolution and of the wind context's Resolution.
            var sampler = new ThrusterForceSampler(ThrusterModel, new SuperElementModelProjectedAreaIntegrator(structureModel.GetModel(), 200), onSampled)
                          {
                                  Parallelize = parallelize,
                          };
            // The final results are sorted by angle and returned without going through the
            // callback; only the thinned progress samples are ever reported.
            return sampler.Sample(gzResults, windHeelingResults).Select(createResult).OrderBy(r => r.AngleOfRotation).ToArray();
        }
    }
}
