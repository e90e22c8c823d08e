/*
 * A validation attribute built on LocalizedValidationAttribute that holds an optional condition, a
 * property name and a value, which callers set through its constructors or property setters.
 */
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class RequiredStabilityCriteriaListAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            StabilityCriteriaListNotSpecified,
        }

        public RequiredStabilityCriteriaListAttribute()
        { }

        /// <summary>
        /// Sets only the property name and leaves ConditionValue null.
        /// </summary>
        public RequiredStabilityCriteriaListAttribute(string conditionProperty)
        {
            ConditionProperty = conditionProperty;
        }

        /// <summary>
        /// Sets both parts of the condition at once.
        /// </summary>
        public RequiredStabilityCriteriaListAttribute(string conditionProperty, object conditionValue)
        {
            ConditionProperty = conditionProperty;
            ConditionValue = conditionValue;
        }

        public string ConditionProperty { get; set; }
        public object ConditionValue { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return null;
        }
    }
}
