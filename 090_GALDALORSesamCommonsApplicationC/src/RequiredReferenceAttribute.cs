/*
 * Validates that an IReference property points at something, optionally only when another property
 * of the object has a given value. With no condition property the check always applies. With only
 * a property name, the condition value defaults to true. A value that is not an IReference throws
 * instead of failing validation.
 */
using GALDALOR.Commons.ModelCore;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class RequiredReferenceAttribute : LocalizedValidationAttribute
    {
        public RequiredReferenceAttribute() : this(null) { }
        public RequiredReferenceAttribute(string conditionProperty)
        {
            ConditionProperty = conditionProperty;
            ConditionValue = true;
        }

        public RequiredReferenceAttribute(string conditionProperty, object conditionValue)
        {
            ConditionProperty = conditionProperty;
            ConditionValue = conditionValue;
        }

        public string ConditionProperty { get; set; }
        public object ConditionValue { get; set; }

        enum LocalizationKeys
        {
            ReferenceNotSpecified
        }
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (ConditionProperty != null)
            {
                var property = TypeDescriptor.GetProperties(validationContext.ObjectInstance)[ConditionProperty];
                var currentValue = property.GetValue(validationContext.ObjectInstance);
                // Equals(object, object) handles nulls and boxed values, so a bool property
                // holding true matches the default ConditionValue; any other value skips the
                // check.
                if (!Equals(currentValue, ConditionValue))
                {
                    return ValidationResult.Success;
                }
            }

            var reference = value as IReference;
            if (reference == null)
            {
                throw new ArgumentNullException("value");
            }

            if (reference.Value == null)
            {
                // The referenced type's name is passed as the format argument, so a localized
                // string can include it as {0}.
                return this.CreateLocalizedResult(validationContext, LocalizationKeys.ReferenceNotSpecified, "The reference is not specified.", reference.GetReferencedType().Name);
            }

            return ValidationResult.Success;
        }
    }
}
