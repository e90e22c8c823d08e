using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;
using P = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Parameters.ParameterSelctor;
using V = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Variables.VariableSelctor;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
    /// <summary>
    /// Evaluations that several criteria of the rule library share, on the righting arm curve at rest.
    /// </summary>
    public static class CriterionEvaluations
    {
        /// <summary>
        /// The angle of the largest righting arm (searched in tenths of a degree over the positive range) against the limit.
        /// </summary>
        public static IStabilityCriterionResult EvaluateMaxGzAngle(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, IEnumerable<CapsizingResult> results, double limit)
        {
            var result = results.OrderBy(r => r.InclinationAngle).FirstOrDefault();
            if (result == null)
                return criterion.CreateResult(new[] { limit });
            var gz = result.GetRightingArmCurve();
            var end = System.Math.Min(result.FullStabilityRange.Max, 180);
            var angles = Enumerable.Range(0, (int)System.Math.Round((end - result.InclinationAngle) * 10) + 1).Select(i => result.InclinationAngle + i / 10.0);
            var angle = angles.Where(a => !double.IsNaN(gz.GetValue(a))).OrderByDescending(gz.GetValue).FirstOrDefault();
            return criterion.CreateResult(new CriterionValue { Name = "MaxGzAngle", Required = limit, Actual = angle, QuantityType = QuantityTypes.Angle });
        }

        /// <summary>
        /// The largest righting arm from the angle limit (P23) to the end of the range the selector gives, against the required
        /// arm (P22); the end of the range is recorded.
        /// </summary>
        public static IStabilityCriterionResult EvaluateMaxGzAndPositiveGzRange(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, System.Func<CapsizingResult, double?> rangeEnd)
        {
            var required = context.GetParameterValue(P.P22);
            var from = context.GetParameterValue(P.P23);
            var result = context.GetCapsizingResultsWithoutDamage().OrderBy(r => r.InclinationAngle).FirstOrDefault();
            var end = result == null ? null : rangeEnd(result);
            if (end == null)
                return criterion.CreateResult(new[] { required });
            var gz = result.GetRightingArmCurve();
            // The curve at the angle limit itself counts (the samples may start just past it).
            var maximum = end.Value > from ? System.Math.Max(gz.GetValue(from), gz.GetMaximum(from, end.Value)) : gz.GetValue(from);
            return criterion.CreateResult(new CriterionValue { Name = "MaxGz", Required = required, Actual = maximum, QuantityType = QuantityTypes.Length }, end);
        }
    
        /// <summary>
        /// The first angle where the righting arm meets the heeling arm may not exceed the ratio (P24) of the angle at which
        /// the deck edge goes under water.
        /// </summary>
        public static IStabilityCriterionResult EvaluateFirstInterceptDeckImmersion(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context)
        {
            var result = context.GetCapsizingResultsWithoutDamage().OrderBy(r => r.InclinationAngle).FirstOrDefault();
            var immersion = context.StabilityAnalysis.DeckHeightCurve.GetHeightCrossing(0, context.StabilityAnalysis.EquilibriumInclinationAngle, 180);
            var limit = context.GetParameterValue(P.P24) * immersion;
            if (result == null)
                return criterion.CreateResult(new[] { limit });
            criterion.RecordAngle("DeckImmersionAngle", immersion);
            criterion.SetComputedValue("FirstIntercept", result.StabilityAssessment.FirstAngle, QuantityTypes.Angle);
            criterion.SetRequiredValue("FirstIntercept", limit, QuantityTypes.Angle);
            return criterion.Result("First intercept against the deck immersion angle", (actual, required) => actual <= required ? ComparisonResult.Good : ComparisonResult.Bad);
        }

        /// <summary>
        /// The margin the selector takes from the result's margins, met when not negative, with the angles listed beside it.
        /// </summary>
        public static IStabilityCriterionResult EvaluateMargin(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, CapsizingResult result, System.Func<StabilityCriterionMargin, double?> margin, IEnumerable<double> angles) =>
            criterion.CreateResult(new[] { margin(new StabilityCriterionMargin(result, context)) ?? double.NaN }, new[] { 0.0 }, angles);

        /// <summary>
        /// The value the selector takes from the result's margins against its limit: the margin limit - value is met when not
        /// negative; the value is recorded.
        /// </summary>
        public static IStabilityCriterionResult EvaluateStabilityMargin(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, CapsizingResult result, System.Func<StabilityCriterionMargin, double?> value, double limit)
        {
            var actual = value(new StabilityCriterionMargin(result, context)) ?? double.NaN;
            criterion.RecordAngle("Angle", actual);
            return criterion.CreateResult(new CriterionValue { Name = "Margin", Required = 0, Actual = limit - actual, QuantityType = QuantityTypes.Angle });
        }

        public static IStabilityCriterionResult EvaluateStabilityMargin(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, CapsizingResult result, System.Func<StabilityCriterionMargin, double> value, double limit) =>
            definition.EvaluateStabilityMargin(criterion, context, result, m => (double?)value(m), limit);

        /// <summary>
        /// The smallest heeling margin the selector gives over the results, met when not negative.
        /// </summary>
        public static IStabilityCriterionResult EvaluateHeelingMargin(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, IEnumerable<CapsizingResult> results, System.Func<CapsizingResult, double> margin) =>
            criterion.CreateResult(new CriterionValue { Name = "HeelingMargin", Required = 0, Actual = results.Select(margin).DefaultIfEmpty(double.NaN).Min(), QuantityType = QuantityTypes.Angle });

        /// <summary>
        /// The righting moment area over the heeling moment area from the heel at rest to the second intercept or the
        /// weathertight integrity limit angle (V47), whichever comes first, against the required ratio (P51).
        /// </summary>
        public static RelativeHeelingMargin EvaluateRelativeHeeling(this StabilityCriterionDefinition definition, IStabilityCriterion criterion,
            IStabilityRuleContext context, CapsizingResult result)
        {
            var limits = new[] { result.RightingMomentCurve.GetSecondIntercept(result.HeelingMomentCurve), context.GetVariableValue(V.V47) };
            var end = limits.Min();
            var ratio = result.RightingMomentCurve.Integrate(result.InclinationAngle, end) / result.HeelingMomentCurve.Integrate(result.InclinationAngle, end);
            var judged = criterion.CreateResult(new CriterionValue { Name = "AreaRatio", Required = context.GetParameterValue(P.P51), Actual = ratio, QuantityType = QuantityTypes.Ratio }, end);
            return new RelativeHeelingMargin(result, context, judged, limits);
        }

        /// <summary>
        /// Gives the result the values and verdict of the margin, if any.
        /// </summary>
        public static void SetMargin(this IStabilityCriterionResult result, StabilityCriterionMargin margin)
        {
            if (!(margin is RelativeHeelingMargin m) || !(result is IStabilityCriterion criterion))
                return;
            criterion.CreateResult(new CriterionValue { Name = m.ComputedValue.Name, Required = m.RequiredValue.Value.Value, Actual = m.ComparisonValue, QuantityType = m.QuantityType });
        }

        /// <summary>
        /// The result judged from its heel at rest, or null if it has no equilibrium.
        /// </summary>
        public static CapsizingResult GetZeroDegreeEvaluation(this StabilityCriterionDefinition definition, CapsizingResult result) =>
            result.HasEquilibriumCondition ? result : null;
}
}
