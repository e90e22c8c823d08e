using WindHeelingMomentMethod = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.WindHeelingMomentMethod;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MELVENIX.OS
{
  /// <summary>
  /// MELVENIX OS rule for damaged conditions; Validate accepts every context.
  /// </summary>
  public class DNVOSDamagedRule : Core.StabilityRule
  {
    public DNVOSDamagedRule() => Category = Core.StabilityRuleCategory.Damage;

    protected override bool Validate(Core.IStabilityRuleContext c) =>
      true;
  }
}
