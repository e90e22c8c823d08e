/*
 * Validates that a property's value does not exceed the current value of another property on the
 * same object, named in the constructor. A null value or a null sibling value passes. For example,
 * a value of 5 against a sibling value of 5 passes, and 6 fails.
 */
using System;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class LessThanOrEqualToValueOfAttribute : LocalizedValidationAttribute
    {
        private const string DefaultErrorMessage = "The value of {0} must be less than or equal to {1}.";

        private readonly string propertyName;

        enum LocalizationKeys
        {
            ValueMustBeLessThanOrEqualTo = 0,
        }

        public LessThanOrEqualToValueOfAttribute(string propertyName)
        {
            this.propertyName = propertyName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            // The named property must be a public instance property of the validated type, or
            // GetProperty returns null and the next line throws.
            var filterProperty = validationContext.ObjectType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            var filterValue = filterProperty.GetValue(validationContext.ObjectInstance);

            if (IsLessThanOrEqualTo(value, filterValue))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext,
                LocalizationKeys.ValueMustBeLessThanOrEqualTo,
                string.Format(DefaultErrorMessage, validationContext.MemberName, filterValue),
                validationContext.MemberName, filterValue);
        }

        private bool IsLessThanOrEqualTo(object value, object otherValue)
        {
            if (otherValue == null)
            {
                return true;
            }

            var valueQuantity = value as IQuantity;
            if (valueQuantity != null)
            {
                // When the value is a quantity the sibling value must be one too, since this cast
                // throws otherwise; only the two Value numbers are compared.
                var otherQuantity = (IQuantity) otherValue;
                return valueQuantity.Value <= otherQuantity.Value;
            }

            var valueReal = Convert.ToDouble(value);
            var otherValueReal = Convert.ToDouble(otherValue);
            return valueReal <= otherValueReal;
        }
    }
}
