using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS variant whose parameters come from the IMO MODU waterline damage criterion.
  /// </summary>
  public class CheckRangeOfStabilityWithWaterlineDamage :
    IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage
  {
    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) =>
        base.Evaluate(criterion, context);
  }
}
