using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The value (a number or the stored value of a quantity) must not exceed the maximum; null passes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LessOrEqualToAttribute : LocalizedValidationAttribute
    {
        enum LocalizationKeys
        {
            ValueMustBeLessThanOrEqualTo
        }

        private readonly double maximum;

        public LessOrEqualToAttribute(double maximum)
        {
            this.maximum = maximum;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            var number = value is IQuantity quantity ? quantity.Value : Convert.ToDouble(value);
            return number <= maximum
                ? ValidationResult.Success
                : CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeLessThanOrEqualTo, "The value must be less than or equal to {0}.", maximum);
        }
    }
}
