using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class GreaterThanAttribute : LocalizedValidationAttribute
    {
        private readonly double limit;

        enum LocalizationKeys
        {
            ValueMustBeGreaterThan = 0,
        }

        public GreaterThanAttribute(double limit)
        {
            this.limit = limit;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null counts as valid; use a required-value attribute to reject missing values.
            if (value == null)
            {
                return ValidationResult.Success;
            }

            var quantity = value as IQuantity;
            if (quantity != null)
            {
                // Quantities compare by their numeric Value, with no unit conversion. The limit
                // itself fails, so 0 fails GreaterThan(0).
                if (quantity.Value <= limit)
                {
                    return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeGreaterThan,
                                          "The value must be greater than {0}", validationContext.MemberName, limit);
                }

                return ValidationResult.Success;
            }

            // A value that is neither a quantity nor convertible to double throws instead of
            // failing validation.
            var number = Convert.ToDouble(value);
            if (number <= limit)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeGreaterThan,
                                      "The value must be greater than {0}", validationContext.MemberName, limit);
            }

            return ValidationResult.Success;
        }
    }
}
