using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Wind;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library
{
  /// <summary>
  /// Always relevant. The angle is taken from the base for the area-excess angle.
  /// </summary>
  public class RightingMomentAreaIntegrityConstraint : AngularConstraint<RightingOverHeelingMomentAreaExcessAngle>
  {
    protected override bool IsRelevant(IStabilityRuleContext ruleContext)
    {
      return true;
    }
  }
}
