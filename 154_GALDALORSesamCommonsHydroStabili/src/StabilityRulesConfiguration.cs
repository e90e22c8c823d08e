using System;
using System.Linq;
using System.Reflection;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules
{
    public static class StabilityRulesInputExtensions
    {
        /// <summary>
        /// Only the ship-shaped bottom and side test (92% of depth, Dx below 0.05B) is applied; the
        /// alternative test over the full depth is not checked.
        /// </summary>
        public static bool IsShipShaped(this IStabilityRulesInput input)
        {
            // It is enough to check that the bottom and the sides are ship shaped. The vessel can
            // be wall-sided on top and still conform to the rulebook for ship shaped units.

            // Ship shaped units
            //     Dx < 0.05 or 0.05B (whichever is less) for 92% of the moulded depth, OR 
            //     Dx < 0.01B for the entire moulded depth
            // Box shaped units, also wall-sided as per this definition
            //     Dx < 0.1B for 98% of the moulded depth, OR 
            //     Dx < 0.04B for the entire moulded depth

            var dxMax = 0.05 * input.Breadth;

            return input.IsWallSided(0.92, dxMax);
        }

        /// <summary>
        /// Finds the angle needed for 100% wall-sided GZ.  If no angle is listed hat 100% 
        /// of the draft is available with the GZ, the output will be zero.
        /// The function finds the curve that is the GZ - sticking tanks (2) - drafttanks (1)
        /// Thetawa is to simplify the eyeballing of the area under the curve as long as it is 
        /// saturated before thetawa, i.e. from 0 to thetawa, it will be the full area under 
        /// the curve.
        /// </summary>
        public static double GetThetaWa(this IStabilityRuleContext context, double minGz = 2.5, double minDeckTankMargin = 1)
        {
            // Single throws if no curve, or more than one, has exactly this description text.
            var idLEV = context.GetKeyHeightCurves().Single(id => id.Parent().Documentation.Description == "Statical leverarm (restoring lever) relative to Z coordinate origin").Parent().Name;

            // This looks up the short name "draft tanks setting", yet the result is used as the
            // sticking-tanks curve below; the pairing follows the names as written.
            var idStickingTanksSetting = context.GetSearchableKeyValues().Single(k => k.Parent().Documentation.ShortName == "draft tanks setting").Parent().Name;

            var idDraftTanksSetting = context.GetSearchableKeyValues().Single(k => k.Parent().Documentation.ShortName == "sticking tanks setting").Parent().Name;

            var curveLEV = CurveLibrary.GetAngularCurve(
                context.GetDeckGeometryStateCurveModelIncludingAtmosphericOpenings(),
                idLEV);

            // The -1 argument and the recovered tank settings are passed the same way for both
            // tank curves.
            var curveTankMarginSetting = CurveLibrary.GetAngularCurve(
                context.GetDeckGeometryStateCurveModelIncludingAtmosphericOpenings(),
                idStickingTanksSetting,
                -1,
                context.RecoveredDamageStability.TankSettings);
            
            var curveDraftTanksSetting = CurveLibrary.GetAngularCurve(
                context.GetDeckGeometryStateCurveModelIncludingAtmosphericOpenings(),
                idDraftTanksSetting,
                -1,
                context.RecoveredDamageStability.TankSettings);

            // The result is LEV minus the tank-margin curve minus the draft-tanks curve, evaluated
            // lazily at each angle.
            var wsCurve =
                AngularCurveHelper.Subtract(AngularCurveHelper.Subtract(curveLEV, curveTankMarginSetting),curveDraftTanksSetting);

            // Returns 0 when no angle with maximum Y is found. minGz and minDeckTankMargin are not
            // used.
            return wsCurve.FirstScalarWithYMax() ?? 0.0;
        }
        
        public static double GetVariableValue<T>(this IStabilityRuleContext context) where T : DerivedVariable
        {
            // Throws if the variable's name is not in the substitution dictionary or its value is
            // not a boxed double.
            return (double)context.SubstitutionDictionary[CoreReflectionExtensionMethods.GetName<T>()];
        }
    }

    public static class AngularCurveHelper
    {
        /// <summary>
        /// Subtract an angular curve from another curve.
        /// </summary>
        public static IAngularCurve Subtract(IAngularCurve c1, IAngularCurve c2)
        {
            // The curves are captured by reference and evaluated on every call, so later changes
            // to c1 or c2 show in the result.
            return new AngularCurveByLambda(x => c1.ScalarAtScalar(x) - c2.ScalarAtScalar(x));
        }
        
        /// <summary>
        /// Divide one angular curve by another.
        /// </summary>
        public static IAngularCurve Divide(IAngularCurve c1, IAngularCurve c2)
        {
            // No guard against c2 being zero; the result follows IEEE division, giving infinity or
            // NaN.
            return new AngularCurveByLambda(x => c1.ScalarAtScalar(x) / c2.ScalarAtScalar(x));
        }

        /// <summary>
        /// Find the first angle (from 0 to the maximum possible heel angle on the curve) where
        /// the value of both curve1 and curve2 exceeds their respective thresholds, which can be different.
        /// Angles are in degrees.
        /// </summary>
        /// <param name="curve1">First curve</param>
        /// <param name="threshold1">Threshold for the first curve</param>
        /// <param name="curve2">Second curve</param>
        /// <param name="threshold2">Threshold for the second curve</param>
        /// <param name="lowerAngle">Lower limit, typically 0</param>
        /// <param name="upperAngle">Upper limit, typically model.MaximumHeelAngleDegrees</param>
        /// <returns>The first angle where both curve1 and curve2 exceed their respective thresholds, or NaN if there is no such angle</returns>
        public static double GetFirstAngleWithBothCurvesAboveThresholds(
            IAngularCurve curve1,
            double threshold1,
            IAngularCurve curve2, 
            double threshold2,
            double lowerAngle, 
            double upperAngle)
        {
            // Each curve gets its own threshold; intervals are searched within the same angle
            // limits.
            var intervalsAboveThreshold1 = FindIntervalsAboveThreshold(curve1, threshold1, lowerAngle, upperAngle);
            var intervalsAboveThreshold2 = FindIntervalsAboveThreshold(curve2, threshold2, lowerAngle, upperAngle);

            var angleAtIntervalOverlap = FindFirstIntervalOverlap(
                intervalsAboveThreshold1, intervalsAboveThreshold2);

            return angleAtIntervalOverlap;
        }

        /// <summary>
        /// Find the intervals where the curve is above a threshold.
        /// </summary>
        private static Interval[] FindIntervalsAboveThreshold(
            IAngularCurve curve, 
            double threshold, 
            double lowerAngle,            
            double upperAngle)
        {
            return
                curve
                    .FindIntervalsAbove(threshold, 5, lowerAngle, upperAngle)
                    .ToArray();
        }

        /// <summary>
        /// Find the lower bound of the first interval overlapping both input intervals.
        /// </summary>
        /// <param name="intervals1">First array of intervals</param>
        /// <param name="intervals2">Second array of intervals</param>
        /// <returns>The angle corresponding to the lower bound of the first overlap, or NaN if no overlaps are found</returns>
        private static double FindFirstIntervalOverlap(Interval[] intervals1, Interval[] intervals2)
        {
            // The first overlap found is taken in the order the intervals are given, so each list
            // must be in ascending angle order for this to be the lowest angle.
            foreach (var i1 in intervals1)
                foreach (var i2 in intervals2)
                {
                    var overlapLower = Math.Max(i1.GetLowerBound, i2.GetLowerBound);
                    var overlapUpper = Math.Min(i1.GetUpperBound, i2.GetUpperBound);
                    // Touching intervals (equal bounds) count as overlapping.
                    if (overlapLower <= overlapUpper)
                        return overlapLower;
                }
            return double.NaN;
        }
    }

    public static class ReflectionExtensionMethods
    {
        /// <summary>
        /// The GetTypes reflection method has been replaced with a GetTypeInfos method in the .NET standard 1.x class library and
        /// this extension method makes it easier to move existing code using reflections to .NET standard.
        /// </summary>
        public static System.Type[] GetTypes(this Assembly assembly)
        {
            // This extension takes precedence in calls written as assembly.GetTypes() only when
            // the instance method is not chosen; on .NET the instance method wins.
            return assembly.DefinedTypes.Select(typeInfo => typeInfo.AsType()).ToArray();
        }
    }

    public static class StabilityRuleHelper
    {
        /// <summary>
        /// Right minus heel area excess within the angular limits (lowerAngle, upperAngle)
        /// </summary>
        public static double GetRightingOverHeelingMomentAreaExcess(
            double lowerAngle, double upperAngle,
            IMomentCurve rightingMomentCurve, IMomentCurve heelingMomentCurve)
        {
            // Both areas come from the setting-restricted curves. Each is taken as area(upper)
            // minus area(lower), and the heeling area is then subtracted from the righting area.
            return IndicatorHelper.Subtract(
                rightingMomentCurve.GetSettingRestrictedByIntegralIndicator().AreaAtScalar(upperAngle),
                rightingMomentCurve.GetSettingRestrictedByIntegralIndicator().AreaAtScalar(lowerAngle))
                - IndicatorHelper.Subtract(
                    heelingMomentCurve.GetSettingRestrictedByIntegralIndicator().AreaAtScalar(upperAngle),
                    heelingMomentCurve.GetSettingRestrictedByIntegralIndicator().AreaAtScalar(lowerAngle));
        }

        /// <summary>
        /// Returns true if openings are considered flooded for the criteria represented
        /// by a lower and upper limiting heel angle using the opening correction
        /// settings in the model.  
        /// </summary>
        public static bool IsFloodedByOpening(IStabilityRulesInput rulesInput, double lowerAngle, double upperAngle)
        {
            var hopEnabledCfg = StabRuleConfig.HeightOfOpeningCorrectionEnabled;
            var hopEnabledPrj = rulesInput.ProjectSpecificRules.HeightOfOpeningCorrection;

            var woapEnabledCfg = StabRuleConfig.WaterOnDeckProperApproachEnabled;
            var woapEnabledPrj = rulesInput.ProjectSpecificRules.WaterOnDeckProperApproach;

            double maximumAngle1 = 0;
            double maximumAngle2 = 0;

            // The global configuration and the project setting must both be enabled for either
            // correction to apply; otherwise the result is always false.
            if (hopEnabledCfg && hopEnabledPrj)
            {
                if (woapEnabledCfg && woapEnabledPrj)
                    maximumAngle1 = rulesInput.HeightCurveWithoutWtOnDeckAndWithWtAndDownFlooding.FirstScalarWithYGreaterThanOrEqualTo(StabRuleConfig.OpeningIntegrityLimit) ?? 0.0;

                // The integrity limit is computed even when the water-on-deck angle replaces it; a
                // missing value becomes 0 degrees.
                maximumAngle2 = rulesInput.GetOpeningIntegrityLimit() ?? 0.0;

                var maximumAngle = maximumAngle2;
                if (woapEnabledCfg && woapEnabledPrj)
                    maximumAngle = maximumAngle1;

                // maximumTolerance = 0.75 degrees seems empirically to be necessary
                var maximumTolerance = 0.75;

                // The check is true when the limit angle lies within 0.75 degrees outside the
                // window lowerAngle..upperAngle. For example, with a window of 10 to 20 degrees,
                // 9.5 passes.
                if ((maximumAngle - lowerAngle) > -maximumTolerance &&
                    (maximumAngle - upperAngle) < maximumTolerance)
                    return true;

                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the minimum difference in moment between the righting and heeling curves
        /// withing a given interval of heel angles.  If the righting minus heeling relationship
        /// is flipped all the results between the heel angles (lowerAngle, upperAngle) will be
        /// negative.  The most negative value is returned
        /// The function searches the interval using StabRuleConfig.StepSize
        /// If this result is forced to be less than zero, the rule can be seen as verifying
        /// the requirement for RHS positive over heeling moment curves in the interval, e.g. 15 degrees. 
        /// </summary>
        public static double GetMinimumRightingOverHeelingMoment(IStabilityRulesInput rulesInput, double lowerAngle, double upperAngle)
        {
            // Seeding with the value at lowerAngle means that an empty loop (lower ≥ upper) still
            // returns a value from the endpoints.
            var minimumValue = EvaluateDifferenceInRestrictedMoments(lowerAngle);

            // The step is converted to radians, while the bounds are stepped through directly, so
            // lowerAngle and upperAngle must be in the same unit as the converted step.
            var stepSize = CalcUtils.DegreesToRadians(StabRuleConfig.StepSize);
            
            for (var angle = lowerAngle; angle < upperAngle; angle += stepSize)
            {
                var residualValue = EvaluateDifferenceInRestrictedMoments(angle);

                if (residualValue < minimumValue)
                    minimumValue = residualValue;
            }

            // The final iteration in the for-loop may end at some angle beyond the upper limit
            // thus the value is evaluated at the upper limit.
            var finalResidualValue = EvaluateDifferenceInRestrictedMoments(upperAngle);

            if (finalResidualValue < minimumValue)
                minimumValue = finalResidualValue;

            return minimumValue;


            double EvaluateDifferenceInRestrictedMoments(double angle)
            {
                var goalFunctionResult =
                    (double)rulesInput.SettingRestrictedRightingMomentCurveByIntegralIndicator.Evaluate(angle) -
                    (double)rulesInput.SettingRestrictedHeelingMomentCurveByIntegralIndicator.Evaluate(angle);
                return goalFunctionResult;
            }
        }

        /// <summary>
        /// Wrap angle calculated by  the user for opening integrity with a limit value for disengagement
        /// </summary>
        /// <param name="heightCurve">hcur3 - Height curve incl. free surface and flooding depending on options</param>
        /// <param name="minimumOpeningHeightLimit">Minimum height of the openings</param>
        /// <param name="lowerAngle">Lower heel angle in degrees </param>
        /// <param name="upperAngle">Upper heel angle in degrees </param>
        /// <returns>Angle in degrees</returns>
        public static double GetOpeningIntegrityLimit(
            this IHeightCurve heightCurve,
            double minimumOpeningHeightLimit,
            double lowerAngle,
            double upperAngle)
        {
                // lowerAngle and upperAngle are not used; it is the height limit that is passed
                // through the degree-to-radian conversion.
                return CalcUtils.DegreesToRadians(minimumOpeningHeightLimit).GetFirstAngleAtHeightOfOpening(heightCurve);
        }

        /// <summary>
        /// Wrap angle calculated by the user for opening integrity with a limit value for disengagement
        /// Defines heel angle for the opening integrity rule defined as per the scope of the rule which may
        /// omit wt on deck and free surface effects
        /// ignores openings no longer being listed due to watertightness..
        /// </summary>
        public static double GetWeathertightIntegrityLimit(
            this IStabilityRulesInput rulesInput,
            double weatherTightHeightLimit,
            double lowerAngle,
            double upperAngle)
        {
            // The point where the curve crosses the weather tight limit
            var angle1 = rulesInput.HeightCurveWithoutWtOnDeckAndWithoutWtAndDownFlooding
                .FirstScalarWithYGreaterThanOrEqualTo(weatherTightHeightLimit) ?? 0.0;

            // The result is in radians, although the angle found on the curve is taken as degrees.
            return CalcUtils.DegreesToRadians(angle1);
        }
    }
}
