/*
 * Checks that the string form of a property names an existing directory. Null or empty text passes
 * when AcceptNull is true, which is the default, and otherwise gets its own localized error. Any
 * other text is tested on the file system.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;

    public class ExistingDirectoryAttribute : LocalizedValidationAttribute
    {
        public ExistingDirectoryAttribute(bool acceptNull = true)
        {
            this.AcceptNull = acceptNull;
        }

        public bool AcceptNull
        {
            get;
            private set;
        }

        enum LocalizationKeys
        {
            DirectoryDoesNotExist,
            DirectoryCannotBeNull,
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Validate, like this is done in the Required attribute.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (this.AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.DirectoryCannotBeNull,
                    "The directory cannot be null.");            
            }

            // The value's ToString text is the path checked, so values that are not strings are
            // judged by their text form.
            if (DirectoryExists(value.ToString()))
            {
                return ValidationResult.Success;
            }

            return this.CreateLocalizedResult(
                validationContext,
                LocalizationKeys.DirectoryDoesNotExist,
                "The directory does not exist.");            
        }

        /// <summary>
        /// Any exception raised while checking is turned into false, so the caller reports the
        /// does-not-exist result instead of propagating the exception.
        /// </summary>
        private static bool DirectoryExists(string path)
        {
            try
            {
                return Directory.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
