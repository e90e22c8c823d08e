using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Types;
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
      IStabilityRuleContext context)
    {
      // The righting moment area over the heeling moment area, less one, from upright to the second intercept or the
      // flooding of an opening, whichever comes first.
      var input = context.StabilityAnalysis;
      var end = System.Math.Min(input.RightingMomentCurve.GetSecondIntercept(input.HeelingMomentCurve), context.EvaluateFloodingAngle() ?? double.PositiveInfinity);
      var excess = input.RightingMomentCurve.Integrate(0, end) / input.HeelingMomentCurve.Integrate(0, end) - 1;
      var required = input.MobileOffshoreDrillingUnitType == MobileOffshoreDrillingUnitTypes.ColumnStabilizedUnit ? requiredAreaMarginForColumnStabilizedUnit : requiredAreaMarginForOther;
      return criterion.CreateResult(new CriterionValue { Name = required.Name, Required = context.GetParameterValue(required), Actual = excess, QuantityType = QuantityTypes.Ratio });
    }
  }
}
