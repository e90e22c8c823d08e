using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Requires a margin between the inclination and the non-weathertight flooding angle.
  /// </summary>
  public class CheckIntactNonWeathertightFloodingAngle : StabilityCriterionDefinition
  {
    private readonly StabilityCriterionParameter requiredInclinationMargin;

    public CheckIntactNonWeathertightFloodingAngle()
    {
      // Default 2 means a flooding angle of 20 would allow inclinations up to 18.
      requiredInclinationMargin = AddParameter(new StabilityCriterionParameter
      {
        Name = "DNVOS-required-inclination-margin-relative-to-flooding-angle",
        Default = 2,
        Inheritable = true
      });
    }

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => 
        null;
  }
}
