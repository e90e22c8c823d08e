/*
 * Validates that a property holds the path of an existing directory. A null or empty value passes
 * when AcceptNull is true, which is the default, and otherwise fails with a localized message.
 * Failure messages come from LocalizedValidationAttribute, keyed by the enum members below.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class ExistingDirectoryAttribute : LocalizedValidationAttribute
    {
        public ExistingDirectoryAttribute(bool acceptNull = true)
        {
            AcceptNull = acceptNull;
        }

        public bool AcceptNull { get; private set; }

        enum LocalizationKeys
        {
            DirectoryDoesNotExist,
            DirectoryCannotBeNull
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // ToString lets non-string values be checked by their text, and an empty string counts
            // as missing, the same as null.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return CreateLocalizedResult(validationContext, LocalizationKeys.DirectoryCannotBeNull, "The directory cannot be null.");
            }

            if (DirectoryExists(value.ToString()))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext, LocalizationKeys.DirectoryDoesNotExist, "The directory does not exist.");
        }

        static bool DirectoryExists(string path)
        {
            try
            {
                // Any exception thrown during the check is treated as the directory not existing
                // rather than being propagated.
                return Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
