/*
 * Validates that an IExceptionTestable value either has an ancestor defined in a named property or
 * is top owned, and reports InvalidAncestor otherwise.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis
{
    public class RequiredAncestorDefinedInAttribute : LocalizedValidationAttribute
    {
        private readonly string propertyName;

        /// <summary>
        /// The name is kept for the HasAncestorDefinedIn call made during validation.
        /// </summary>
        public RequiredAncestorDefinedInAttribute(string propertyName)
        {
            this.propertyName = propertyName;
        }

        private enum LocalizationKeys
        {
            InvalidAncestor
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var exceptionTestable = value as IExceptionTestable;

            if (exceptionTestable != null)
            {
                var hasConflicting = exceptionTestable.HasAncestorDefinedIn(propertyName);
                // Values that are not IExceptionTestable, null included, pass; an error needs
                // HasAncestorDefinedIn to return false and IsTopOwned to be false at the same
                // time.
                if (!hasConflicting && !exceptionTestable.IsTopOwned)
                {
                    return new ValidationResult(Localize(LocalizationKeys.InvalidAncestor));
                }
            }

            return ValidationResult.Success;
        }
    }
}
