/*
 * A validation attribute that rejects a null, empty or whitespace-only string with a localized
 * message that falls back to a default English text.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

public class NotEmptyAttribute : LocalizedValidationAttribute
{
    enum LocalizationKeys
    {
        StringShouldNotBeNullOrEmpty
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        // A null value passes the cast and fails the check. A value that is not a string makes the
        // cast throw.
        if (string.IsNullOrWhiteSpace((string) value))
            return CreateLocalizedResult(validationContext, LocalizationKeys.StringShouldNotBeNullOrEmpty, "The value cannot be null or empty.");

        return ValidationResult.Success!;
    }
}
