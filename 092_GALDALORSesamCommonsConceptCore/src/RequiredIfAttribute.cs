/*
 * Validates a property only under a condition. IsValid looks up the named condition property on
 * the validated object through TypeDescriptor and throws if no property of that name exists. It
 * reports the value as missing only when the condition property's value equals ConditionValue and
 * the value itself is null or an empty string. The message comes from the base class's
 * localization under the nested key.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A value (not null, not an empty string) is required while another property of the object holds the given value
    /// (true unless told).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredIfAttribute : LocalizedValidationAttribute
    {
        enum LocalizationKeys
        {
            ValueIsRequired
        }

        public RequiredIfAttribute(string conditionProperty) : this(conditionProperty, true)
        {
        }

        public RequiredIfAttribute(string conditionProperty, object conditionValue)
        {
            ConditionProperty = conditionProperty;
            ConditionValue = conditionValue;
        }

        public string ConditionProperty { get; private set; }

        public object ConditionValue { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var property = TypeDescriptor.GetProperties(validationContext.ObjectInstance)[ConditionProperty];
            if (property == null)
            {
                throw new InvalidOperationException(ConditionProperty + " not found.");
            }

            // The static object.Equals matches two nulls, and the boxed true from the one-argument
            // constructor matches a bool property holding true; a string of spaces counts as a
            // value.
            if (!Equals(property.GetValue(validationContext.ObjectInstance), ConditionValue) || (value != null && !(value is string s && s.Length == 0)))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext, LocalizationKeys.ValueIsRequired, "A value is required.", validationContext.MemberName);
        }
    }
}
