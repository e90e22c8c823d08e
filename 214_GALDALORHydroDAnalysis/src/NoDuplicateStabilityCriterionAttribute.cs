/*
 * Declares a data-annotation validation attribute, built on the localized validation base, whose
 * check accepts every value.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class NoDuplicateStabilityCriterionAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            Duplicated
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // DataAnnotations treats a null result as ValidationResult.Success, so any value
            // passes, including null.
            return default(ValidationResult);
        }
    }
}
