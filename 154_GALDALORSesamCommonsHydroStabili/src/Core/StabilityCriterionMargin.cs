using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Parameters;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// How far one righting arm curve stays within the limits of the rule context (positive when within, angles in degrees).
    /// </summary>
    public class StabilityCriterionMargin
    {
        public StabilityCriterionMargin(CapsizingResult result, IStabilityRuleContext context)
        {
            StabilityMargin = new StabilityMargin
            {
                FirstAngle = context.GetParameterValue(ParameterSelctor.P20) - result.StabilityAssessment.FirstAngle
            };
        }

        public StabilityMargin StabilityMargin { get; }
    }

    public class StabilityMargin
    {
        /// <summary>The largest first intercept of the righting and heeling arms (P20) less the first intercept.</summary>
        public double FirstAngle { get; set; }
    }
}
