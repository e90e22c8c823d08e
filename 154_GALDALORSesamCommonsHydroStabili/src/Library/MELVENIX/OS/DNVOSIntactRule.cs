using WindHeelingMomentMethod = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.WindHeelingMomentMethod;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS rule for intact conditions; Validate accepts every context.
  /// </summary>
  public class DNVOSIntactRule : Core.StabilityRule
  {
    protected override bool Validate(Core.IStabilityRuleContext c) =>
      true;
  }
}
