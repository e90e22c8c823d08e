using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.NMA;

/// <summary>
/// Damaged-condition rule that accepts every context without checking it.
/// </summary>
public class NMADamagedRule : StabilityRule
{
    public NMADamagedRule() => Category = StabilityRuleCategory.Damage;

    /// <summary>
    /// Always passes, so no context is rejected before its criteria run.
    /// </summary>
    protected override bool Validate(IStabilityRuleContext c) => true;
}

public class NMAIntactRule : StabilityRule;
