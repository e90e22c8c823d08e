using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

// ReSharper disable once CheckNamespace

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Validates that a value is a valid path.
    /// </summary>
    public class ValidPathAttribute : LocalizedValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidPathAttribute" /> class.
        /// </summary>
        /// <param name="acceptNull">if set to <c>true</c>, <c>null</c> and empty values are accepted.</param>
        public ValidPathAttribute(bool acceptNull = true)
        {
            AcceptNull = acceptNull;
        }

        /// <summary>
        /// Gets a value indicating whether to accept an empty or all-whitespace path.
        /// </summary>
        public bool AcceptNull { get; private set; }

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
            // ToString is used, so any non-string value is checked through its text form; an empty
            // result is treated like null.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                // AcceptNull defaults to true, so an attribute without arguments lets an empty
                // path pass.
                if (AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return CreateLocalizedResult(validationContext, LocalizationKeys.PathCannotBeNull, "The directory cannot be null.");
            }

            // A path counts as valid when Path.GetFullPath accepts it; nothing checks that the
            // file or directory exists.
            if (IsPathValid(value.ToString()))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidPath, "The path is invalid.");
        }

        /// <summary>
        /// Determines whether a path is valid.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>A boolean value indicating whether the path is valid.</returns>
        private static bool IsPathValid(string path)
        {
            try
            {
                // Any exception from GetFullPath, such as invalid characters or an over-long path,
                // is turned into a plain false.
                Path.GetFullPath(path);
                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        private enum LocalizationKeys
        {
            InvalidPath,
            PathCannotBeNull
        }
    }
}
