/*
 * Validates that a property's value is strictly less than the current value of another named
 * property on the same object; a null value or a null sibling value passes. For example, 4 against
 * 5 passes, while 5 against 5 fails, unlike the or-equal variant.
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
    public class LessThanValueOfAttribute : LocalizedValidationAttribute
    {
        private const string DefaultErrorMessage = "The value of {0} must be less than {1}.";

        private readonly string propertyName;

        enum LocalizationKeys
        {
            ValueMustBeLessThan = 0,
        }

        public LessThanValueOfAttribute(string propertyName)
        {
            this.propertyName = propertyName;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            var filterProperty = validationContext.ObjectType.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            var filterValue = filterProperty.GetValue(validationContext.ObjectInstance);

            if (IsLessThan(value, filterValue))
            {
                return ValidationResult.Success;
            }

            // The default text is formatted up front with the member name and sibling value, and
            // the same two are also passed as arguments for the localized text.
            return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeLessThan,
                                  string.Format(DefaultErrorMessage, validationContext.MemberName, filterValue),
                                  validationContext.MemberName, filterValue);
        }

        private bool IsLessThan(object value, object otherValue)
        {
            if (otherValue == null)
            {
                return true;
            }

            var valueQuantity = value as IQuantity;
            if (valueQuantity != null)
            {
                // A quantity value requires a quantity sibling, since this cast throws otherwise;
                // the comparison uses the two Value numbers.
                var otherQuantity = (IQuantity)otherValue;
                return valueQuantity.Value < otherQuantity.Value;
            }

            var valueReal = Convert.ToDouble(value);
            var otherValueReal = Convert.ToDouble(otherValue);
            return valueReal < otherValueReal;
        }
    }
}
