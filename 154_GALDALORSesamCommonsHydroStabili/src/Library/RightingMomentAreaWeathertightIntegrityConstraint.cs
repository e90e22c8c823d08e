using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Wind;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library
{
  /// <summary>
  /// Always relevant. The displaced base shifts the area-excess angle limit.
  /// </summary>
  public class RightingMomentAreaWeathertightIntegrityConstraint : DisplacedAngularConstraint<RightingOverHeelingMomentAreaExcessAngle>
  {
    protected override bool IsRelevant(IStabilityRuleContext ruleContext)
    {
      return true;
    }
  }
}
