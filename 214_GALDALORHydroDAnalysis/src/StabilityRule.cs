/*
 * Models a stability rule as a concept under a rules folder, built either from a predefined
 * criteria list or from custom criteria and parameter values the user enters. CriteriaSource
 * decides the mode: UsePredefinedCriteria and UseCustomCriteria are named by the attributes that
 * enable or show the properties of each mode. GetStabilityRule and GetCriterionParameterValues
 * turn the stored settings into core stability-rule objects. GetDependencies reports the items of
 * both relational lists.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    [RequiredParent(typeof(RulesFolder))]
    public class StabilityRule : Concept, IUpdatable
    {
        /// <summary>
        /// Stored by the property of the same name; the category also filters the lists offered by
        /// StabilityCriteriaLists.
        /// </summary>
        private StabilityRuleCategory _stabilityRuleCategory;
        private CriteriaSource _criteriaSource;
        /// <summary>
        /// Used only in predefined mode, by GetStabilityRule and StabilityRuleReferencePredefined.
        /// </summary>
        private StabilityCriteriaList _criteriaList;
        private RelationalList<StabilityCriterion> _stabilityCriteria;
        private RelationalList<StabilityCriterionParameter> _stabilityCriterionParameters;
        private string stabilityRuleReference;

        /// <summary>
        /// Both constructors create the two relational lists, each given this concept and the name
        /// of the property that exposes it.
        /// </summary>
        public StabilityRule(CompositeConcept parent, string name) : base(parent, name)
        {
            _stabilityCriteria = new RelationalList<StabilityCriterion>(this, nameof(StabilityCriteria));
            _stabilityCriterionParameters = new RelationalList<StabilityCriterionParameter>(this, nameof(StabilityCriterionParameters));
        }

        /// <summary>
        /// Initializes a new instance of the StabilityRule class.
        /// </summary>
        public StabilityRule()
        {
            _stabilityCriteria = new RelationalList<StabilityCriterion>(this, nameof(StabilityCriteria));
            _stabilityCriterionParameters = new RelationalList<StabilityCriterionParameter>(this, nameof(StabilityCriterionParameters));
        }

        [DataMember]
        [Scriptable(true)]
        public StabilityRuleCategory StabilityRuleCategory
        {
            get
            { return this._stabilityRuleCategory; }

            set
            { this._stabilityRuleCategory = value; }
        }

        [Scriptable(true)]
        [DataMember]
        public CriteriaSource CriteriaSource
        {
            get
            { return this._criteriaSource; }

            set
            { this._criteriaSource = value; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<StabilityCriteriaList> StabilityCriteriaLists => StabilityRuleUtilities.GetStabilityRules(null, null, StabilityRuleCategory);

        [DataMember]
        [Scriptable(true)]
        [EnableBy(nameof(UsePredefinedCriteria))]
        [DependsOn("StabilityRuleCategory")]
        [RequiredStabilityCriteriaList(nameof(UsePredefinedCriteria))]
        [ItemsSourceProperty(nameof(StabilityCriteriaLists))]
        public StabilityCriteriaList CriteriaList
        {
            get
            { return this._criteriaList; }

            set
            { this._criteriaList = value; }
        }

        [Scriptable(true)]
        [DependsOn(nameof(CriteriaList))]
        [AddClearCollectionScript]
        [NoDuplicateStabilityCriterion]
        [EnableBy(nameof(UseCustomCriteria))]
        public RelationalList<StabilityCriterion> StabilityCriteria => _stabilityCriteria;

        [Scriptable(true)]
        [DependsOn(nameof(CriteriaList))]
        [AddClearCollectionScript]
        [EnableBy(nameof(UseCustomCriteria))]
        public RelationalList<StabilityCriterionParameter> StabilityCriterionParameters => _stabilityCriterionParameters;

        [XmlIgnore]
        [Browsable(false)]
        public bool UseCustomCriteria => CriteriaSource == CriteriaSource.CustomCriteria;

        [XmlIgnore]
        [Browsable(false)]
        public bool UsePredefinedCriteria => CriteriaSource == CriteriaSource.PredefinedCriteria;

        public GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule GetStabilityRule()
        {
            // The predefined rule of the chosen criteria list, or a rule of the chosen library criteria.
            if (CriteriaSource == CriteriaSource.PredefinedCriteria)
            {
                // In predefined mode the list's own rule is returned, and the custom criteria and
                // reference are ignored; with no list chosen the result is null.
                return this._criteriaList?.Rule;
            }
            // Rule id and description both take the concept name. The category is converted by a
            // direct enum cast, which carries the numeric value across. RequiresDamagedLoadCase is
            // true only for the Damage category.
            var rule = new GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule
            {
                RuleId = Name, Description = Name, Reference = StabilityRuleReference,
                Category = (GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRuleCategory)StabilityRuleCategory,
                RequiresDamagedLoadCase = StabilityRuleCategory == StabilityRuleCategory.Damage
            };
            // Criteria without a definition are skipped and the rest keep list order; for example
            // three criteria, one with a null definition, add two criteria to the rule.
            foreach (var criterion in _stabilityCriteria.Select(c => c.CriterionDefinition).Where(c => c != null))
            {
                rule.AddCriterion(criterion);
            }
            return rule;
        }

        public GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.CriterionParameterValues GetCriterionParameterValues()
        {
            // The values given to the rule's criterion parameters (the others keep their defaults).
            var values = new GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.CriterionParameterValues();
            foreach (var parameter in _stabilityCriterionParameters)
            {
                // Each entry is converted to its core parameter and set with its entered value, in
                // list order.
                values.SetParameterValue(parameter.ToParameter(), parameter.ParameterValue);
            }
            return values;
        }

        void IUpdatable.Invalidate()
        {
        }

        void IUpdatable.Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken)
        {
        }

        private void OnStabilityRuleCategoryChanged(StabilityRuleCategory oldValue, StabilityRuleCategory value)
        {
        }

        private void OnCriteriaSourceChanged(CriteriaSource oldValue, CriteriaSource value)
        {
        }

        [VisibleBy(nameof(UsePredefinedCriteria))]
        [EnableBy(nameof(UsePredefinedCriteria))]
        public string StabilityRuleReferencePredefined
        {
            get
            {
                // Null when no criteria list is chosen.
                return _criteriaList?.Reference;
            }
        }

        public string RuleReference
        {
            get
            {
                // Any source other than custom falls to the predefined reference; for example with
                // custom criteria and StabilityRuleReference set, that text is returned, while
                // with predefined criteria the chosen list's reference, or null, is returned.
                return UseCustomCriteria ? StabilityRuleReference : StabilityRuleReferencePredefined;
            }
        }

        /// <summary>
        /// Yields the criteria first and then the parameters; as an iterator it reads both lists
        /// only when enumerated, not when called.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            foreach (var stabilityCriterion in _stabilityCriteria)
            {
                yield return stabilityCriterion;
            }

            foreach (var stabilityCriterionParameter in _stabilityCriterionParameters)
            {
                yield return stabilityCriterionParameter;
            }
        }

        private void OnCriteriaListChanged(StabilityCriteriaList oldValue, StabilityCriteriaList value)
        {
        }

        private void UpdateStabilityCriteriaParameters()
        {
        }

        private void UpdateParameterDescriptions()
        {
        }

        /// <summary>
        /// Kept even in predefined mode, where it is hidden and disabled; only custom-mode
        /// GetStabilityRule and RuleReference read it.
        /// </summary>
        [VisibleBy(nameof(UseCustomCriteria))]
        [Scriptable(true)]
        [EnableBy(nameof(UseCustomCriteria))]
        [DataMember]
        public string StabilityRuleReference
        {
            get
            { return stabilityRuleReference; }

            set
            { stabilityRuleReference = value; }
        }

        private void OnStabilityCriteriaChange(object sender, NotifyCollectionChangedEventArgs args)
        {
        }

        private enum LocalizationKeys
        {
            UserDefinedCriteria,
        }
    }
}
