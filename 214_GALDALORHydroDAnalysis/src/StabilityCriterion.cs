using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Pairs a chosen stability criteria list with one criterion definition from that list.
    /// </summary>
    public class StabilityCriterion : WorkspaceObject
    {
        private string stabilityCriteriaList;
        private string stabilityCriterionDefinition;

        public StabilityCriterion()
        { }

        public StabilityCriterion(string stabilityCriteriaList, string stabilityCriterionDefinition)
        { }

        /// <summary>
        /// The editor offers values from StabilityCriteriaLists; the change handler gets the
        /// previous and new list names.
        /// </summary>
        [ItemsSourceProperty("StabilityCriteriaLists")]
        [Scriptable(true)]
        [DataMember]
        public string StabilityCriteriaList
        {
            get { return null; }
            set
            {
                // The old value is captured before the assignment so the handler can compare both
                // names.
                var oldValue = stabilityCriteriaList;
                stabilityCriteriaList = value;
                OnStabilityCriteriaListChanged(oldValue, stabilityCriteriaList);
            }
        }

        /// <summary>
        /// Excluded from XML serialization and hidden in the property grid.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public StabilityRule StabilityRule
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the description for the current stability criterion
        /// </summary>
        public String Description
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the document reference for the current stability criterion
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string DocumentReference
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a list of all installed criteria in selected criteria list
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<string> StabilityCriteria
        {
            // Yields nothing, so callers always get an empty sequence.
            get
            {
                yield break;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<String> StabilityCriteriaLists
        {
            get
            {
                yield break;
            }
        }

        public StabilityCriterionDefinition CriterionDefinition
        {
            get { return null; }
        }

        private void OnStabilityCriteriaListChanged(string oldValue, string value)
        { }

        /// <summary>
        /// Choices come from StabilityCriteria, the criteria of the selected list.
        /// </summary>
        [DataMember]
        [ItemsSourceProperty("StabilityCriteria")]
        [Scriptable(true)]
        public string StabilityCriterionDefinition
        {
            get { return null; }
            set
            {
                // A null assignment is ignored and the previous definition is kept, so the
                // selection cannot be cleared through this setter.
                if (value == null)
                {
                    return;
                }

                stabilityCriterionDefinition = value;
            }
        }

        /// <summary>
        /// Every definition counts as applicable.
        /// </summary>
        private bool IsApplicable(StabilityCriterionDefinition c)
        {
            return true;
        }
    }
}
