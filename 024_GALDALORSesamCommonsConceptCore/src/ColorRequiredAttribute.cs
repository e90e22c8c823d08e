/*
 * Rejects three special colour values, Transparent, Undefined and Automatic, on a property. Each
 * one has its own localization key and English fallback message. Null and every other colour pass.
 */
using System;
using System.ComponentModel.DataAnnotations;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;

    [AttributeUsage(AttributeTargets.Property)]
    public class ColorRequiredAttribute : LocalizedValidationAttribute
    {
        enum LocalizationKeys
        {
            TransparentNotValid,
            UndefinedNotValid,
            AutomaticNotValid
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null counts as valid, so this attribute on its own never requires a value.
            if (value == null)
            {
                return ValidationResult.Success;
            }

            // A non-null value that is not a Color throws InvalidCastException here instead of
            // returning a validation result.
            Color color = (Color)value;
            if (color.Equals(Colors.Transparent))
            {               
                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.TransparentNotValid,
                    "Transparent color is not allowed.");
            }
            if (color.Equals(Colors.Undefined))
            {
                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.UndefinedNotValid,
                    "Undefined color is not allowed.");
            }
            if (color.Equals(Colors.Automatic))
            {
                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.AutomaticNotValid,
                    "Automatic color is not allowed.");
            }

            return ValidationResult.Success;
        }
    }
}
