/*
 * Rejects positive or negative infinite values, reading a quantity's numeric value or converting
 * other values to double, then hands finite values to the base number validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The value cannot be infinity.
    /// </summary>
    internal class ValidNormalNumberAttribute : ValidNumberAttribute
    {
        enum LocalizationKeys
        {
            ValueCanNotBeInfinity
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A null value counts as valid, so an unset member passes this check.
            if (value == null)
            {
                return ValidationResult.Success;
            }

            double val;

            if (value is IQuantity q)
            {
                val = q.Value;
            }
            else
            {
                val = Convert.ToDouble(value);
            }

            if (double.IsInfinity(val) || double.IsNegativeInfinity(val))
            {
                return CreateLocalizedResult(validationContext,
                    LocalizationKeys.ValueCanNotBeInfinity,
                    "The value cannot be infinity or negative infinity.",
                    validationContext.MemberName);
            }

            // The base checks receive the original value, not the converted double.
            return base.IsValid(value, validationContext);
        }
    }
}
