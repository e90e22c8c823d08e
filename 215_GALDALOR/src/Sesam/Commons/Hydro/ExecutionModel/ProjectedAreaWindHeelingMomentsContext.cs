using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Hydro.Analysis.GzSampler;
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
        public override HeelingMomentResult[] Calculate(IEnumerable<Angle> rotationAngles, Angle windDirection, StructureModel structureModel, ResultSet gzResults, Length lengthUnit, Torque torqueUnit, bool parallelize, Action<HeelingMomentResult> callback)
        {
            var heelingForceContext = new HeelingForce(parallelize);
            var results = new List<HeelingMomentResult>();
            var areaUnit = lengthUnit * lengthUnit;
            var createResult = new Func<GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.ProjectedAreaWindHeelingMomentResult, ProjectedAreaWindHeelingMomentResult>(
                    r => new ProjectedAreaWindHeelingMomentResult()
                         {
                                 AngleOfRotation = r.HeelingMomentResult.AngleOfRotation,
                                 HeelingArm = r.HeelingMomentResult.HeelingArm.ConvertTo(lengthUnit),
                                 HeelingMoment = r.HeelingMomentResult.HeelingMoment.ConvertTo(torqueUnit),
                                 Bitmap = r.Bitmap,
                                 BitmapToInputTransform = r.BitmapToInputTransform,
                                 CenterOfAreaAbove = r.CenterOfAreaAbove.ConvertTo(lengthUnit),
                                 ProjectedAreaAbove = r.ProjectedAreaAbove.ConvertTo(areaUnit),
                                 CenterOfAreaBelow = r.CenterOfAreaBelow.ConvertTo(lengthUnit),
                                 CenterOfLateralResistanceGlobal = r.HeelingMomentResult.CenterOfLateralResistanceGlobal.ConvertTo(lengthUnit),
                                 VerticalDistanceToLateralCenterOfResistance = r.VerticalDistanceToLateralCenterOfResistance.ConvertTo(lengthUnit),
                                 ProjectedAreaBelow = r.ProjectedAreaBelow.ConvertTo(areaUnit)
                         });

            var input = new HeelingForceInput()
                        {
                                HeelingAxis = HeelingAxis.GetByOutput(windDirection.ConvertTo(new Angle(0, AngleType.NavigationalCompassAzimuth, AngleUnit.Degree))),
                                MomentCurve = gzResults.ToList(),
                                ConvergedVisualizationCallback =
                                        r => callback?.Invoke(createResult(r.CreateProjectedAreaWindHeelingMomentResult(Resolution, IncludeBitmapInResults)))
                        };

            foreach (var rotationAngle in rotationAngles)
            {
                input.HeelingAxis = HeelingAxis.GetByInput(rotationAngle);
                var result = heelingForceContext.Calculate(input);
                var transformedResult = result.CreateProjectedAreaWindHeelingMomentResult(Resolution, IncludeBitmapInResults);
                var r = createResult(transformedResult);
                results.Add(r);
                callback?.Invoke(r);
            }

            return results.OrderBy(r => r.AngleOfRotation).ToArray();
        }

        /// <inheritdoc />
        public override bool IsConstant()
        {
            return true;
        }
    }
}
