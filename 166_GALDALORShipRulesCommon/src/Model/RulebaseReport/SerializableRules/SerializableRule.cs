/*
 * A single rule as stored in the rulebase XML, with its executed flag; IsIngored treats a rule as
 * ignored when its Source contains "[IGNORE]", and a null Source as not ignored.
 */
using System;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules
{
    public class SerializableRule
    {
        public string Name { get; set; }
        public string Source { get; set; }
        public int RuleRevisionId { get; set; }
        public string GlobalRevisionName { get; set; }
        public string RuleConsequent { get; set; }
        public bool Executed { get; set; }

        public static string IgnoreMark = "[IGNORE]";
        public bool IsIngored()
        {
            return Source != null && Source.Contains(IgnoreMark);
        }
    }
}
