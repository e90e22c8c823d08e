using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Validates that a value is a valid unit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidUnitAttribute : LocalizedValidationAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidUnitAttribute"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public ValidUnitAttribute(Type type)
        {
            UnitType = type;
        }

        /// <summary>
        /// Gets the type of module.
        /// </summary>
        public Type UnitType { get; private set; }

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
            // Values that are not strings, including null, are always reported valid.
            var unit = value as string;
            if (unit != null)
            {
                // The unit list comes from the validated instance; if it is not a WorkspaceBase no
                // check is made and the value passes.
                var concept = validationContext.ObjectInstance as WorkspaceBase;
                if (concept != null)
                {
                    // The comparison uses Contains on the returned units, so the unit text must
                    // match an entry exactly.
                    if (!concept.GetUnits(UnitType).Contains(unit))
                    {
                        return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidUnit, "Invalid unit", validationContext.MemberName);
                    }
                }
            }

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            InvalidUnit
        }
    }
}
