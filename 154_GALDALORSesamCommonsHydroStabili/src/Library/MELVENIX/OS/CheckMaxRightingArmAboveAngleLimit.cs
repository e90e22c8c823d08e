using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS variant built on the general IMO check, so it inherits that check's parameters.
  /// </summary>
  public class CheckMaxRightingArmAboveAngleLimit :
    IMO.General.CheckMaxRightingArmAboveAngleLimit
  {
    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) =>
      base.Evaluate(criterion, context);
  }
}
