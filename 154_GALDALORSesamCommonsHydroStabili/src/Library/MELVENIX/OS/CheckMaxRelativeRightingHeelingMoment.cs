using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS variant that keeps the IMO MODU parameter set for the relative righting-to-heeling
  /// moment check.
  /// </summary>
  public class CheckMaxRelativeRightingHeelingMoment :
    IMO.MODU.CheckMaxRelativeRightingHeelingMoment
  {
    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) =>
        base.Evaluate(criterion, context);
  }
}
