/*
 * Holds two rule-visible yes/no flags about bow impact angles, stored and read through plain
 * properties.
 */
using System;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("BowImpactData", "object", false, "BowImpactData")]
    public class BowImpactData
    {
        public Boolean Has40DegImpactAngleAt01L { get; set; }

        public Boolean Has40DegImpactAngleAt015L { get; set; }
    }
}
