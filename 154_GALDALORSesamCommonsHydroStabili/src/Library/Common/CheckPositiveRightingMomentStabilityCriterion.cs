using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Has no adjustable parameters, so no rule can tune or inherit a limit for it.
  /// </summary>
  public class CheckPositiveRightingMomentStabilityCriterion : StabilityCriterionDefinition
  {

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => 
        null;
  }
}
