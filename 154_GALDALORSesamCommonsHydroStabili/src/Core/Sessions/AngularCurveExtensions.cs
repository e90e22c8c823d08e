using System;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Sessions
{
    /// <summary>
    /// Areas of a righting arm curve (metres over degrees) in metre radians, against a required area.
    /// </summary>
    public static class AngularCurveExtensions
    {
        /// <summary>
        /// The area up to one angle from upright, or between two angles, against the parameter's required area (the value the
        /// context gives for it).
        /// </summary>
        public static CriterionValue ElementAt(this IAngularCurve curve, StabilityCriterionParameter required, IStabilityRuleContext context, string name, params double[] angles) =>
            curve.Area(context.GetParameterValue(required), string.IsNullOrEmpty(name) ? required.Name : name, angles.Length > 1 ? angles[0] : 0, angles.Last());

        /// <summary>
        /// The area from upright up to the angle, if there is one, against the required area.
        /// </summary>
        public static CriterionValue ElementAt(this IAngularCurve curve, double required, string name, double? angle) =>
            angle == null ? null : curve.Area(required, string.IsNullOrEmpty(name) ? "Area" : name, 0, angle.Value);

        private static CriterionValue Area(this IAngularCurve curve, double required, string name, double from, double to) =>
            new CriterionValue { Name = name, Required = required, Actual = curve.Integrate(from, to) * Math.PI / 180, QuantityType = QuantityTypes.LengthArea };
    }
}
