using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Contains a reference to the <see cref="StabilityRule"/>, and lists for each the <see cref="StabilityCriterionDefinition"/> that shall be applied.
    /// The criteria are initially undefined, and can then be resolved using the list of <see cref="StabilityRule"/> entries e.g. from a settings option.
    /// </summary>
    public class StabilityCriteriaList : IEquatable<StabilityCriteriaList>
    {
        /// <summary>
        /// The Id is the only persisted part, written as the element text; the rule must be
        /// resolved again after loading.
        /// </summary>
        private string id;
        private GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule rule;

        public StabilityCriteriaList() { }
        public StabilityCriteriaList(GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule rule)
        {
            this.rule = rule;
        }

        [XmlIgnore]
        public string Description
        {
            // Null until a rule is set or resolved.
            get { return Rule?.Description; }
        }

        /// <summary>
        /// Criteria to use.
        /// </summary>
        /// <remarks>
        /// This must be saved too in project file.
        /// </remarks>
        [XmlText]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        [XmlIgnore]
        public string Reference
        {
            get { return Rule?.Reference; }
        }

        /// <summary>
        /// The rule describes the requirement. It can be resolved from settingsOptions using the <see cref="ResolveCriteria"/> method.
        /// </summary>
        [XmlIgnore]
        public GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule Rule
        {
            get { return rule; }
            private set { rule = value; }
        }

        public bool Equals(StabilityCriteriaList other)
        {
            if (other == null)
            {
                return false;
            }

            // Two lists whose Ids are both null also count as equal.
            if (other == this || Id == other.Id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Throws if the rule has not been resolved, since rule is dereferenced without a null
        /// check.
        /// </summary>
        public IEnumerable<StabilityCriterionDefinition> GetCriteria()
        {
            return rule.StabilityCriteria;
        }

        /// <summary>
        /// Resolve the criteria against a set of rules, typically read from a settings option.
        /// </summary>
        /// <param name="rules"></param>
        public void ResolveCriteria(IEnumerable<StabilityCriteriaList> rules)
        {
            // The first entry with a matching Id wins; with no match the rule becomes null,
            // clearing any earlier one.
            var selectedRule = rules.FirstOrDefault(stabilityRule => stabilityRule.Id == Id);
            Rule = selectedRule?.Rule;
        }

        public override string ToString()
        {
            // Returns null while the rule is unresolved.
            return Description;
        }
    }
}
