namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Hydrostatics
{
    /// <summary>
    /// The hydrostatic results of a rule context that the angles read.
    /// </summary>
    public class HydrostaticResults
    {
        /// <summary>The first heel at which an unprotected opening goes under water (infinite if none does).</summary>
        public double FloodingAngle { get; set; }
    }

    public static class HydrostaticsUtility
    {
        public static HydrostaticResults GetProcessedHydrostaticResults(IStabilityRuleContext context) =>
            new HydrostaticResults { FloodingAngle = context.EvaluateFloodingAngle() ?? double.PositiveInfinity };
    }
}
