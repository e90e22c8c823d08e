/*
 * One named group of rules; CountExecuted counts the flagged rules, and IgnoreInReport is true
 * only when every rule is ignored, including when the list is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules
{
    public class SerializableRulebase
    {
        public string RulebaseName { get; set; }
        public List<SerializableRule> Rules { get; set; }

        public int CountExecuted => Rules.Count(rule => rule.Executed);

        public bool IgnoreInReport(string ignoreMark) {
            return Rules.Aggregate(true, (current, rule) => current && rule.IsIngored());
        }
    }
}
