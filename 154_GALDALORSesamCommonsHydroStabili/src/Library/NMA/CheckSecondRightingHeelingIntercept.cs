using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Extensions;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Moments;
using StabilityResult = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityResult;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.NMA
{
    /// <summary>
    /// Compares the second intercept angle with a minimum given as a parameter.
    /// </summary>
    public class CheckSecondRightingHeelingIntercept : StabilityCriterionDefinition
    {
        private readonly StabilityCriterionParameter minSecondIntercept;
        
        protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion, IStabilityRuleContext context)
        {
            double maxStab = minSecondIntercept.Value;
            
            double stab = context.RuleInput.GetCachedStabilityRuleVariable<Inclination<SecondInterceptAngle>>().Compute(context);

            return criterion.CreateResult(stab, maxStab);
        }
    }
}
