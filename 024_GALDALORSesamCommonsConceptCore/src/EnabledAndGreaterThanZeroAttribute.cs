using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;

    [AttributeUsage(AttributeTargets.Property)]
    public class EnabledAndGreaterThanZeroAttribute : LocalizedValidationAttribute
    {
        private const string DefaultErrorMessage = "The value must be greater than zero.";        
        private readonly string dependentProperty;

        enum LocalizationKeys
        {
            ValueMustBeGreaterThanZero,
        }

        public EnabledAndGreaterThanZeroAttribute(string dependent)
        {
            this.dependentProperty = dependent;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            if (!string.IsNullOrEmpty(this.dependentProperty))
            {
                // The dependent property is looked up by reflection as a public instance property
                // and its value is cast to bool. So it must exist on the validated object's type
                // and hold a bool.
                var dependentProperty = validationContext.ObjectType.GetProperty(this.dependentProperty, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                var propertyValue = (bool)dependentProperty.GetValue(validationContext.ObjectInstance);

                if (!propertyValue)
                {
                    return ValidationResult.Success;
                }
            }

            QuantityTypes.IQuantity quantity = value as QuantityTypes.IQuantity;
            if (quantity != null)
            {
                if (quantity.Value <= 0)
                {
                    return this.CreateLocalizedResult(
                        validationContext,
                        LocalizationKeys.ValueMustBeGreaterThanZero,
                        DefaultErrorMessage,
                        validationContext.MemberName);
                }

                return ValidationResult.Success;
            }

            double longValue = Convert.ToDouble(value);
            if (longValue <= 0)
            {                
                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.ValueMustBeGreaterThanZero,
                    DefaultErrorMessage,
                    validationContext.MemberName);
            }

            return ValidationResult.Success;
        }
    }
}
