/*
 * A workspace object that records a stability criterion as two strings: the id of a criteria list
 * and the name of a criterion inside it. Its other properties look up rule data through
 * StabilityRuleUtilities on every read, so they always follow the strings as they stand now.
 * StabilityCriteriaLists supplies the choices for StabilityCriteriaList, and StabilityCriteria
 * supplies the choices for StabilityCriterionDefinition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    public class StabilityCriterion : WorkspaceObject
    {
        private string stabilityCriteriaList;
        private string stabilityCriterionDefinition;

        public StabilityCriterion()
        { }

        public StabilityCriterion(string stabilityCriteriaList, string stabilityCriterionDefinition)
        {
            this.stabilityCriteriaList = stabilityCriteriaList;
            this.stabilityCriterionDefinition = stabilityCriterionDefinition;
        }

        [ItemsSourceProperty("StabilityCriteriaLists")]
        [Scriptable(true)]
        [DataMember]
        public string StabilityCriteriaList
        {
            get { return stabilityCriteriaList; }
            set
            {
                var oldValue = stabilityCriteriaList;
                // Changing the list leaves the stored criterion name as it is, so that name is not
                // checked against the new list here.
                stabilityCriteriaList = value;
                OnStabilityCriteriaListChanged(oldValue, stabilityCriteriaList);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public StabilityRule StabilityRule
        {
            // The `as` cast gives null when the parent is absent or is not a StabilityRule.
            get { return this.GetParent() as StabilityRule; }
        }

        /// <summary>
        /// Returns the description for the current stability criterion
        /// </summary>
        public String Description
        {
            // Null whenever CriterionDefinition cannot be resolved.
            get { return CriterionDefinition?.Description; }
        }

        /// <summary>
        /// Returns the document reference for the current stability criterion
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string DocumentReference
        {
            // Null in the same cases as Description, because it reads the same definition.
            get { return CriterionDefinition?.DocumentReference; }
        }

        /// <summary>
        /// Returns a list of all installed criteria in selected criteria list
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<string> StabilityCriteria
        {
            get
            {
                // If GetRuleSet finds nothing for the stored id, the `?.` chain yields null and
                // `??` turns it into an empty array, so callers can enumerate without a null
                // check; the LINQ query runs again on each enumeration.
                return StabilityRuleUtilities.GetRuleSet(stabilityCriteriaList)?.GetCriteria().Where(IsApplicable).Select(c => c.CriterionName) ?? new string[0];
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<String> StabilityCriteriaLists
        {
            get
            {
                // These Ids are the strings that StabilityCriteriaList holds, because GetRuleSet
                // looks up rule sets by that same string.
                return StabilityRuleUtilities.GetStabilityRules(null, null).Select(l => l.Id);
            }
        }

        /// <summary>
        /// This is not cached, so it reflects any change to either stored string; it is null when
        /// the list id matches no rule set.
        /// </summary>
        public StabilityCriterionDefinition CriterionDefinition
        {
            // The criterion of that name in the chosen criteria list.
            get { return StabilityRuleUtilities.GetRuleSet(stabilityCriteriaList)?.Rule.GetCriterion(stabilityCriterionDefinition); }
        }

        private void OnStabilityCriteriaListChanged(string oldValue, string value)
        { }

        [DataMember]
        [ItemsSourceProperty("StabilityCriteria")]
        [Scriptable(true)]
        public string StabilityCriterionDefinition
        {
            get { return stabilityCriterionDefinition; }
            set
            {
                // Assigning null is ignored and the earlier name is kept, so this setter can never
                // clear the name (the two-argument constructor can still store null).
                if (value == null)
                {
                    return;
                }

                stabilityCriterionDefinition = value;
            }
        }

        private bool IsApplicable(StabilityCriterionDefinition c)
        {
            return true;
        }
    }
}
