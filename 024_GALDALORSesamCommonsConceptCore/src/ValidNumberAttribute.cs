using System;
using System.ComponentModel.DataAnnotations;
using QuantityTypes;

// ReSharper disable once CheckNamespace

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Validates that a value has an assigned number value.
    /// The value is allowed to be null, and in this case it will be considered valid.
    /// To require null to be invalid, use the <see cref="RequiredAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidNumberAttribute : LocalizedValidationAttribute
    {
        /// <summary>
        /// Both fields stay at their defaults with the parameterless constructor, so the
        /// attribute's own ValueMustBeDefined key is used.
        /// </summary>
        private readonly bool useValidationContextInstance;
        private readonly object locallizationKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidNumberAttribute"/> class.
        /// </summary>
        public ValidNumberAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidNumberAttribute" /> class.
        /// </summary>
        /// <param name="useContextInstance">if set to <c>true</c>, the key will be looked up in the localization of the context instance.</param>
        /// <param name="key">The localization key.</param>
        public ValidNumberAttribute(bool useContextInstance, object key)
        {
            useValidationContextInstance = useContextInstance;
            locallizationKey = key;
        }

        /// <summary>
        /// Behavioral logic for validation.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="validationContext">Additional context information about the validation request.</param>
        /// <returns>
        /// An instance of the <see cref="T:System.ComponentModel.DataAnnotations.ValidationResult" /> class.
        /// </returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return ValidationResult.Success;
            }

            double d;

            var q = value as IQuantity;

            if (q != null)
            {
                d = q.Value;
            }
            else
            {
                d = Convert.ToDouble(value);
            }

            // Only NaN counts as undefined; infinities and every finite value, including zero,
            // pass.
            if (double.IsNaN(d))
            {
                // With the two-argument constructor the key is looked up in the localization of
                // the validated instance instead of this attribute's own keys.
                if (useValidationContextInstance)
                {
                    return CreateContextLocalizedResult(validationContext, locallizationKey, "The value must be defined.", validationContext.MemberName);
                }

                return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeDefined, "The value must be defined.", validationContext.MemberName);
            }

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            ValueMustBeDefined
        }
    }
}
