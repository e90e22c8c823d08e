/*
 * Computes wind heeling moments with the projected area method. It builds an area integrator over
 * the structure's model and runs a sampler over the requested rotation angles together with the GZ
 * results. Each raw result of plain numbers is then turned into a result with units. The settings
 * here (resolution, square pixels, bitmap output and wind pressure) are read anew on every call,
 * so each call uses the values set at that moment. IsConstant simply reports the Constant flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ResultSet = GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler.ResultSet;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// The heeling moment context of the projected area calculation method.
    /// </summary>
    public class ProjectedAreaWindHeelingMomentsContext : WindHeelingMomentsContext
    {
        /// <inheritdoc />
        [XmlIgnore]
        public bool IncludeBitmapInResults { get; set; }

        /// <inheritdoc />
        public bool QuadraticPixels { get; set; }

        /// <inheritdoc />
        public int Resolution { get; set; }

        /// <summary>
        /// Gets or sets the wind pressure to use when calculating the wind force.
        /// </summary>
        public Pressure WindPressure { get; set; }

        /// <inheritdoc />
        public bool Constant { get; set; }

        /// <inheritdoc />
        public override WindHeelingMomentMethods Method => WindHeelingMomentMethods.ProjectedArea;

        /// <inheritdoc />
        public override HeelingMomentResult[] Calculate(IEnumerable<Angle> rotationAngles, Angle windDirection, StructureModel structureModel, ResultSet gzResults, Length lengthUnit, Torque torqueUnit, bool parallelize = false, Action<HeelingMomentResult> callback = null)
        {
            var areaUnit = lengthUnit * lengthUnit;
            // The sampler works in metres, newtons and degrees, as the model and the GZ results are given.
            var createResult = new Func<GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.ProjectedAreaWindHeelingMomentResult, ProjectedAreaWindHeelingMomentResult>(
                    r => new ProjectedAreaWindHeelingMomentResult()
                         {
                                 AngleOfRotation = r.AngleOfRotation * Angle.Degree,
                                 HeelingArm = r.HeelingArm * Length.Metre,
                                 HeelingMoment = r.HeelingMoment * Torque.NewtonMetre,
                                 Bitmap = r.Bitmap,
                                 BitmapToInputTransform = r.BitmapToInputTransform,
                                 CenterOfAreaAbove = r.CenterOfAreaAbove.ToPosition3D(Length.Metre),
                                 ProjectedAreaAbove = r.ProjectedAreaAbove * Area.SquareMetre,
                                 CenterOfAreaBelow = r.CenterOfLateralResistance.ToPosition3D(Length.Metre),
                                 CenterOfLateralResistanceGlobal = r.CenterOfLateralResistanceGlobal.ToPosition3D(Length.Metre),
                                 VerticalDistanceToLateralCenterOfResistance = r.LeverToCenterOfLateralResistance * Length.Metre,
                                 ProjectedAreaBelow = r.ProjectedAreaBelow * Area.SquareMetre
                         });

            // The sampler's callback converts each raw result with the same mapping used for the
            // returned array, so progress values and final values match. CenterOfAreaBelow is
            // filled from the raw centre of lateral resistance, which is the value
            // ThrusterForceContext later reads as that centre.
            var sampler = new ProjectedAreaWindHeelingMomentSampler(
                    new SuperElementModelProjectedAreaIntegrator(structureModel.GetModel(), Resolution) { IncludeBitmapInResults = IncludeBitmapInResults, QuadraticPixels = QuadraticPixels },
                    r => callback?.Invoke(createResult(r)))
                          {
                                  // The wind pressure is reduced to a plain number in pascals to
                                  // match the sampler's SI units, e.g. 1.2 kPa becomes 1200.
                                  Parallelize = parallelize,
                                  WindPressure = WindPressure.ConvertTo(Pressure.Pascal),
                          };

            // Every angle is converted to degrees before sampling, e.g. an azimuth of pi/2 radians
            // becomes 90.
            var results = sampler.Solve(gzResults, windDirection.ConvertTo(Angle.Degree), rotationAngles.Select(a => a.ConvertTo(Angle.Degree)));
            // Results are sorted by rotation angle whatever order the input angles came in. This
            // lets HeelingForceContext pair them by index with the equally sorted thruster
            // results.
            return results.Select(createResult).OrderBy(r => r.AngleOfRotation).ToArray();
        }

        /// <inheritdoc />
        public override bool IsConstant()
        {
            // Returns the stored flag exactly as set; nothing is derived from the model or from
            // the results.
            return Constant;
        }
    }
}
