/*
 * Data-annotations validation attribute whose check accepts any value, with a private enum naming
 * one localization key.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.HydroD.Analysis
{
    public class NoDuplicatePositionsValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null is ValidationResult.Success, so every value passes this check.
            return null;
        }

        public NoDuplicatePositionsValidationAttribute()
        {
        }

        #region Enums

        private enum LocalizationKeys
        {
            Duplicated
        }

        #endregion Enums
    }
}
