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
    }

    public static class HydrostaticsUtility
    {
        public static HydrostaticResults GetProcessedHydrostaticResults(IStabilityRuleContext context) =>
            new HydrostaticResults
            {
                FloodingAngle = context.EvaluateFloodingAngle() ?? double.PositiveInfinity,
                EquilibriumAngle = context.StabilityAnalysis.EquilibriumInclinationAngle,
                WorstEquilibriumAngle = new Types.CapsizingResult(context.StabilityAnalysis).StabilityAssessment.FirstAngle,
                WeathertightOpeningHeightCurve = context.StabilityAnalysis.HasWeathertightOpenings ? context.StabilityAnalysis.MinimumWeathertightOpeningHeightCurve : null
            };
    }
}
