/*
 * Checks that a property names an existing file, optionally resolving a relative name against the
 * string value of another property on the same object. Null or empty values pass when AcceptNull
 * is true and fail otherwise. The parameterless constructor accepts null and uses no base path.
 * The base property is looked up by name through TypeDescriptor each time validation runs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;

    public class ExistingFileAttribute : LocalizedValidationAttribute
    {
        public ExistingFileAttribute()
            : this(true, null)
        {
        }

        public ExistingFileAttribute(bool acceptNull, string basePathProperty)
        {
            this.AcceptNull = acceptNull;
            this.BasePathProperty = basePathProperty;
        }

        public bool AcceptNull
        {
            get;
            private set;
        }

        public string BasePathProperty
        {
            get;
            set;
        }

        enum LocalizationKeys
        {
            FileDoesNotExist,
            FileCannotBeNull
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Validate, like this is done in the Required attribute
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (this.AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return this.CreateLocalizedResult(
                    validationContext,
                    LocalizationKeys.FileCannotBeNull,
                    "The file cannot be null.");                
            }

            string path = value.ToString();

            if (this.BasePathProperty != null)
            {
                // An unknown base property name throws InvalidOperationException rather than
                // producing a validation result.
                PropertyDescriptor basePathPropertyDescriptor = TypeDescriptor.GetProperties(validationContext.ObjectInstance)[this.BasePathProperty];
                if (basePathPropertyDescriptor == null)
                {
                    throw new InvalidOperationException(this.BasePathProperty + " not found.");
                }

                string basePath = basePathPropertyDescriptor.GetValue(validationContext.ObjectInstance) as string;
                // Example: base "C:\data" and value "in\a.txt" give "C:\data\in\a.txt". A rooted
                // value, or a base property whose value is null or not a string, leaves the path
                // as typed.
                if (basePath != null && !Path.IsPathRooted(path))
                {
                    path = Path.Combine(basePath, path);
                }
            }

            if (FileExists(path))
            {
                return ValidationResult.Success;
            }

            return this.CreateLocalizedResult(
                validationContext,
                LocalizationKeys.FileDoesNotExist,
                "The file does not exist.");            
        }

        /// <summary>
        /// Exceptions while checking are reported as false, so an unusable path fails with the
        /// file-does-not-exist message.
        /// </summary>
        private static bool FileExists(string path)
        {
            try
            {
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
