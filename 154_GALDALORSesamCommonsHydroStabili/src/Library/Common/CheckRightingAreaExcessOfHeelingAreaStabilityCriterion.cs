using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Duplicates the MELVENIX OS class of the same name, with the same parameter names and defaults,
  /// 0.500 and 0.300.
  /// </summary>
  public class CheckRightingAreaExcessOfHeelingAreaStabilityCriterion :
    StabilityCriterionDefinition
  {
    private readonly StabilityCriterionParameter requiredAreaMarginForColumnStabilizedUnit;
    private readonly StabilityCriterionParameter requiredAreaMarginForOther;

    public CheckRightingAreaExcessOfHeelingAreaStabilityCriterion()
    {
      // Parameter names match the MELVENIX OS class, so one override setting applies to both.
      requiredAreaMarginForColumnStabilizedUnit = AddParameter(new StabilityCriterionParameter
      {
        Name = "DNVOS-required-excess-react-for-csu",
        Default = 0.500,
        Inheritable = true
      });
      requiredAreaMarginForOther = AddParameter(new StabilityCriterionParameter
      {
        Name = "DNVOS-required-excess-react",
        Default = 0.300,
        Inheritable = true
      });
    }

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => null;
  }
}
