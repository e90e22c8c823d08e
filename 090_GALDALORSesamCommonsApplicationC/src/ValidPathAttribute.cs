/*
 * Validates that a property holds a well-formed path without requiring it to exist. A null or
 * empty value passes when AcceptNull is true and otherwise fails with a localized message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class ValidPathAttribute : LocalizedValidationAttribute
    {
        public ValidPathAttribute(bool acceptNull = true)
        {
            AcceptNull = acceptNull;
        }

        public bool AcceptNull { get; private set; }

        enum LocalizationKeys
        {
            InvalidPath,
            PathCannotBeNull
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // An empty string counts as missing, the same as null.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return CreateLocalizedResult(validationContext, LocalizationKeys.PathCannotBeNull, "The directory cannot be null.");
            }

            if (IsPathValid(value.ToString()))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidPath, "The path is invalid.");
        }

        static bool IsPathValid(string path)
        {
            try
            {
                // GetFullPath is called only as a check: any exception it throws, such as for
                // illegal characters, marks the path invalid, and the resolved path is discarded.
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
