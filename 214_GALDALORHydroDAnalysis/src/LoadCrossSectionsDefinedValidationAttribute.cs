/*
 * Data-annotations validation attribute whose check accepts any value, with a private enum naming
 * one localization key.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.HydroD.Analysis
{
    public class LoadCrossSectionsDefinedValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // A null ValidationResult equals ValidationResult.Success, so validation never reports
            // an error here.
            return null;
        }

        public LoadCrossSectionsDefinedValidationAttribute()
        {
        }

        #region Enums

        private enum LocalizationKeys
        {
            NoLoadCrossSectionsDefined
        }

        #endregion Enums
    }
}
