using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.Common
{
  /// <summary>
  /// Minimum height of a floodable opening, checked at the angle supplied by variable type T.
  /// </summary>
  public class CheckHeightOfFloodableOpeningAtAngle<T> : StabilityCriterionDefinition
    where T : AngularVariable, new()
  {
    private readonly StabilityCriterionParameter requiredMinOpeningHeight;

    private readonly VariableDefinition limitAngleVariable;

    protected override string GetCriterionName() => null;

    protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion,
      IStabilityRuleContext context) => 
        null;
  }
}
