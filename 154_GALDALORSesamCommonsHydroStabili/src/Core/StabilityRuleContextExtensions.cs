using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// What the rule library's criteria ask of their rule context and criterion: parameter values, the righting arm curves
    /// judged as wholes, flooding angles and the result of a criterion.
    /// </summary>
    public static class StabilityRuleContextExtensions
    {
        /// <summary>
        /// The value given for the parameter in this check, else its default.
        /// </summary>
        public static double GetParameterValue(this IStabilityRuleContext context, StabilityCriterionParameter parameter) =>
            context.CriterionParameterValues?.GetParameterValue(parameter) ?? parameter.DefaultValue;

        /// <summary>
        /// The value of the variable: computed from the context, else as the context holds it.
        /// </summary>
        public static double GetVariableValue(this IStabilityRuleContext context, VariableDefinition variable) =>
            variable is DerivedVariable derived ? derived.Compute(context) : context.GetVariableValue(variable.GetType());

        public static IEnumerable<CapsizingResult> GetCapsizingResults(this IStabilityRuleContext context) =>
            new[] { new CapsizingResult(context.StabilityAnalysis) };

        public static IEnumerable<CapsizingResult> GetCapsizingResults(this IStabilityRuleContext context, System.Func<CapsizingResult, bool> filter) =>
            context.GetCapsizingResults().Where(filter);

        /// <summary>
        /// The range of positive righting arm from the heel at rest, or null if the arm never falls through zero.
        /// </summary>
        public static double? GetStabilityLimit(this IStabilityRulesInput input)
        {
            var range = new CapsizingResult(input).FullStabilityRange;
            return double.IsInfinity(range.Max) ? null : range.Max - range.Min;
        }

        /// <summary>
        /// The values a result was judged on.
        /// </summary>
        public static IEnumerable<ValueRecord> GetPartialResults(this IStabilityCriterionResult result) =>
            result.ComputedValue == null ? Enumerable.Empty<ValueRecord>() : new[] { result.ComputedValue };

        public static IEnumerable<CapsizingResult> GetCapsizingResultsWithoutDamage(this IStabilityRuleContext context) =>
            context.StabilityAnalysis.IsDamagedLoadCase ? Enumerable.Empty<CapsizingResult>() : context.GetCapsizingResults();

        /// <summary>
        /// The righting arm at the heel (degrees).
        /// </summary>
        public static double GetArm(this ILeverCurve curve, double angle) => curve.GetValue(angle);

        /// <summary>
        /// The metacentric height the righting arm gives at the heel (degrees): GZ / sin(heel), the initial metacentric height
        /// for a small heel.
        /// </summary>
        public static double RestoringStrength(this ILeverCurve curve, double angle) => curve.GetValue(angle) / System.Math.Sin(angle * System.Math.PI / 180);

        /// <summary>
        /// Judges the result on the heel it reached (degrees) against the limit: the margin limit - heel is met when not
        /// negative (unknown for a heel of NaN); the righting arm upright and the heel are recorded.
        /// </summary>
        public static void SetGzMargin(this IStabilityCriterionResult result, double arm, double angle, double limit)
        {
            if (!(result is IStabilityCriterion criterion))
                return;
            criterion.RecordValue("Arm", arm, QuantityTypes.Length);
            criterion.RecordAngle("Angle", angle);
            criterion.CreateResult(new CriterionValue { Name = "Margin", Required = 0, Actual = limit - angle, QuantityType = QuantityTypes.Angle });
        }

        /// <summary>
        /// The first angle at which an unprotected opening goes under water, or null.
        /// </summary>
        public static double? EvaluateFloodingAngle(this IStabilityRuleContext context) =>
            context.StabilityAnalysis.HasUnprotectedOpenings ? Immersion(context, context.StabilityAnalysis.MinimumUnprotectedOpeningHeightCurve) : null;

        /// <summary>
        /// The first angle at which a non weathertight opening of an intact compartment goes under water, or null.
        /// </summary>
        public static double? EvaluateDownfloodingAngle(this IStabilityRuleContext context) =>
            context.StabilityAnalysis.HasIntactNonWeathertightOpenings ? Immersion(context, context.StabilityAnalysis.MinimumIntactUnprotectedOpeningHeightCurve) : null;

        private static double? Immersion(IStabilityRuleContext context, IHeightCurve heights)
        {
            var angle = heights.GetHeightCrossing(0, context.StabilityAnalysis.EquilibriumInclinationAngle, 180);
            return double.IsInfinity(angle) ? null : angle;
        }

        /// <summary>
        /// The criterion's result: a computed value judged against its required value (and the angles it was taken at), a
        /// margin (met when not negative), the required values alone (nothing could be computed: the verdict stays unknown), or
        /// nothing.
        /// </summary>
        public static IStabilityCriterionResult CreateResult(this IStabilityCriterion criterion, object value, double? angle = null, IEnumerable<double> angles = null)
        {
            if (value is double || value is float)
                value = new CriterionValue { Name = "Margin", Actual = System.Convert.ToDouble(value) };
            if (angle != null)
                criterion.RecordAngle("Angle", angle.Value);
            var i = 0;
            foreach (var a in angles ?? Enumerable.Empty<double>())
                criterion.RecordAngle("Angle" + ++i, a);
            if (value is double[] required)
            {
                criterion.SetRequiredValue("Required", required.FirstOrDefault(), null);
                return (IStabilityCriterionResult)criterion;
            }

            if (!(value is CriterionValue v))
                return (IStabilityCriterionResult)criterion;
            criterion.SetRequiredValue(v.Name, v.Required, v.QuantityType);
            criterion.SetComputedValue(v.Name, v.Actual, v.QuantityType);
            return criterion.Result($"{v.Name}: {v.Actual:0.####} against {v.Required:0.####}",
                (actual, req) => double.IsNaN(actual) ? ComparisonResult.Unknown : actual >= req ? ComparisonResult.Good : ComparisonResult.Bad);
        }

        /// <summary>
        /// The first of the actual values against the first of the required values, with the angles they were taken at.
        /// </summary>
        public static IStabilityCriterionResult CreateResult(this IStabilityCriterion criterion, double[] actual, double[] required, IEnumerable<double> angles) =>
            criterion.CreateResult(new CriterionValue { Name = "Value", Required = required.FirstOrDefault(), Actual = actual.FirstOrDefault() }, null, angles);

        /// <summary>
        /// The result of a value against its required minimum.
        /// </summary>
        public static IStabilityCriterionResult CreateResult(this IStabilityCriterion criterion, double required, double actual) =>
            criterion.CreateResult(new CriterionValue { Name = "Value", Required = required, Actual = actual });
    }
}
