using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Hydrostatics
{
    /// <summary>
    /// The hydrostatic results of a rule context that the angles read.
    /// </summary>
    public class HydrostaticResults
    {
        /// <summary>The first heel at which an unprotected opening goes under water (infinite if none does).</summary>
        public double FloodingAngle { get; set; }

        /// <summary>The heel at rest.</summary>
        public double EquilibriumAngle { get; set; }

        /// <summary>The heel the heeling moment drives the unit to (the first intercept; the heel at rest without one).</summary>
        public double WorstEquilibriumAngle { get; set; }

        /// <summary>The heel at rest and the heel under the heeling moment.</summary>
        public (double, double) GetEquilibriumRange() => (EquilibriumAngle, WorstEquilibriumAngle);

        /// <summary>The height of the lowest weathertight opening above the water at each heel (null if there is none).</summary>
        public IHeightCurve WeathertightOpeningHeightCurve { get; set; }

        /// <summary>
        /// The first heel from the angle given at which the lowest weathertight opening comes down to the height given (infinite
        /// if it never does, or there is none); true if it does.
        /// </summary>
        public bool GetIntermediateAngleFromIntersection(double fromAngle, out double angle, double height)
        {
            angle = WeathertightOpeningHeightCurve?.GetHeightCrossing(height, fromAngle, 180) ?? double.PositiveInfinity;
            return !double.IsInfinity(angle);
        }

        /// <summary>The metacentric height the righting arm gives (GZ / sin heel) at each whole degree of heel of its curve.</summary>
        public List<AngleValue> MetacentricHeights { get; set; } = new List<AngleValue>();

        /// <summary>
        /// The heel at which the metacentric height, the initial one upright, comes up to the required one (also given out):
        /// upright when the initial one reaches it, else interpolated in MetacentricHeights (infinite if it never does).
        /// </summary>
        public double GetAngleFromGm(double requiredGm, double initialGm, out double angle)
        {
            angle = initialGm >= requiredGm ? 0 : double.PositiveInfinity;
            for (int i = 0; double.IsInfinity(angle) && i < MetacentricHeights.Count; i++)
            {
                var previous = i == 0 ? new AngleValue(0, initialGm) : MetacentricHeights[i - 1];
                var gm = MetacentricHeights[i];
                if (gm.Value >= requiredGm)
                    angle = previous.Angle + (requiredGm - previous.Value) * (gm.Angle - previous.Angle) / (gm.Value - previous.Value);
            }

            return angle;
        }
    }

    /// <summary>A value at a heel (degrees).</summary>
    public class AngleValue(double angle, double value)
    {
        public double Angle => angle;
        public double Value => value;
    }

    public static class HydrostaticsUtility
    {
        public static HydrostaticResults GetProcessedHydrostaticResults(IStabilityRuleContext context) =>
            new HydrostaticResults
            {
                FloodingAngle = context.EvaluateFloodingAngle() ?? double.PositiveInfinity,
                EquilibriumAngle = context.StabilityAnalysis.EquilibriumInclinationAngle,
                WorstEquilibriumAngle = new Types.CapsizingResult(context.StabilityAnalysis).StabilityAssessment.FirstAngle,
                WeathertightOpeningHeightCurve = context.StabilityAnalysis.HasWeathertightOpenings ? context.StabilityAnalysis.MinimumWeathertightOpeningHeightCurve : null,
                MetacentricHeights = context.StabilityAnalysis.RightingArmCurve is { } gz
                    ? Enumerable.Range(1, (int)gz.GetLastAngle()).Select(a => new AngleValue(a, gz.RestoringStrength(a))).ToList()
                    : new List<AngleValue>()
            };
    }
}
