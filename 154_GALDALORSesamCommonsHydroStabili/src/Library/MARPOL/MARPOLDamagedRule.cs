using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.MARPOL
{
    /// <summary>
    /// Damaged-stability rule with no criteria set up in its constructor.
    /// </summary>
    public class MARPOLDamagedRule : StabilityRule
    {
        public MARPOLDamagedRule()
        {
            Category = StabilityRuleCategory.Damage;
        }
    }
}
