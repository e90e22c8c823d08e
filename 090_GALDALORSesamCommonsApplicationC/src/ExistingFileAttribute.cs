/*
 * Validates that a property names an existing file. A relative path can optionally be resolved
 * against a base directory read from another property of the same object. A null or empty value
 * passes when AcceptNull is true, as it is with the parameterless constructor, and otherwise fails
 * with a localized message.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public class ExistingFileAttribute : LocalizedValidationAttribute
    {
        public ExistingFileAttribute() : this(true, null) { }
        public ExistingFileAttribute(bool acceptNull, string basePathProperty)
        {
            AcceptNull = acceptNull;
            BasePathProperty = basePathProperty;
        }

        public bool AcceptNull { get; private set; }

        /// <summary>
        /// Name of a property on the validated object whose string value is the base directory;
        /// null disables resolution.
        /// </summary>
        public string BasePathProperty { get; set; }

        enum LocalizationKeys
        {
            FileDoesNotExist,
            FileCannotBeNull
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (AcceptNull)
                {
                    return ValidationResult.Success;
                }

                return CreateLocalizedResult(validationContext, LocalizationKeys.FileCannotBeNull, "The file cannot be null.");
            }
            var path = value.ToString();

            if (BasePathProperty != null)
            {
                // The property is looked up by name through TypeDescriptor, and a name that is not
                // found throws instead of failing validation.
                var basePathProperty = TypeDescriptor.GetProperties(validationContext.ObjectInstance)[BasePathProperty];
                if (basePathProperty == null)
                {
                    throw new InvalidOperationException(BasePathProperty + " not found.");
                }
                var basePath = basePathProperty.GetValue(validationContext.ObjectInstance) as string;
                // Only relative paths are combined. For example, base "C:\data" and value
                // "in\a.txt" give "C:\data\in\a.txt". A rooted value, or a null or non-string
                // base, leaves the path unchanged.
                if (basePath != null && !Path.IsPathRooted(path))
                {
                    path = Path.Combine(basePath, path);
                }
            }

            if (FileExists(path))
            {
                return ValidationResult.Success;
            }

            return CreateLocalizedResult(validationContext, LocalizationKeys.FileDoesNotExist, "The file does not exist.");
        }

        static bool FileExists(string path)
        {
            try
            {
                // Any exception thrown during the check is treated as the file not existing.
                return File.Exists(path);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
