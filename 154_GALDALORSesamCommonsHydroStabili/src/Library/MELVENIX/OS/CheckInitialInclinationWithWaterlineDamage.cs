using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS variant that reuses the parameters and definition of the IMO MODU criterion of the same
  /// name.
  /// </summary>
  public class CheckInitialInclinationWithWaterlineDamage : 
    IMO.MODU.CheckInitialInclinationWithWaterlineDamage
  {
    /// <summary>
    /// Overrides the IMO MODU evaluation; the inherited limits stay as the base class defines them.
    /// </summary>
    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) =>
        this.EvaluateInitialInclination(criterion, context);
  }
}
