/*
 * Checks that a ShapeCoefficientWindHeelingMoments object and the loading condition it references
 * sit under the same HydroModel; every other object passes.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class LoadingConditionValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var loadingConditionData = validationContext.ObjectInstance as ShapeCoefficientWindHeelingMoments;
            if (loadingConditionData == null)
            {
                return ValidationResult.Success;
            }

            // Without an enclosing hydro model there is nothing to compare against, so the check
            // passes.
            var myHydroModel = loadingConditionData.FindParent<HydroModel>();
            if (myHydroModel == null)
            {
                return ValidationResult.Success;
            }

            // An unset loading condition is allowed; only a set one is compared.
            if (loadingConditionData.LoadingCondition.HasValue)
            {
                HydroModel loadingConditionHydroModel = loadingConditionData.LoadingCondition.Value.FindParent<HydroModel>();
                // A loading condition whose lookup finds no HydroModel gives null, which differs
                // from the found model and so is reported as a conflict.
                if (loadingConditionHydroModel != myHydroModel)
                {
                    return CreateLocalizedResult(validationContext, LocalizationKeys.ConflictsWithHydroModel, "Conflicts with hydro model.");
                }
            }

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            ConflictsWithHydroModel
        }
    }
}
