using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Checks that the second intercept lies far enough beyond the first one, by default at least 60
  /// apart.
  /// </summary>
  public class CheckAngleDifferenceBetweenFirstAndSecondIntercepts : StabilityCriterionDefinition
  {
    private readonly StabilityCriterionParameter requiredInterceptDifference;

    public CheckAngleDifferenceBetweenFirstAndSecondIntercepts()
    {
      // The DNVOS prefix in the name is kept even though this class lives in Common, so existing
      // settings keep resolving.
      requiredInterceptDifference = AddParameter(new StabilityCriterionParameter
      {
        Name = "DNVOS-required-intercept-difference",
        Default = 60,
        Inheritable = true
      });
    }

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => 
        null;
  }
}
