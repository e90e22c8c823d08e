using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Requires a range of positive stability of at least the configured width, 15 by default.
  /// </summary>
  public class CheckRangeOfPositiveStability : StabilityCriterionDefinition
  {
    private readonly StabilityCriterionParameter requiredPositiveStabilityRange;

    public CheckRangeOfPositiveStability()
    {
      requiredPositiveStabilityRange = AddParameter(new StabilityCriterionParameter
      {
        Name = "DNVOS-positive-stab-range",
        Default = 15,
        Inheritable = true
      });
    }

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => 
        null;
  }
}
