/*
 * Validates a HeelingForceModel reference set on a stability analysis against the HydroModel that
 * the analysis is tied to.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class HeelingForceModelValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The chosen HeelingForceModel must belong to the hydro model the analysis is set to.
            var analysis = validationContext.ObjectInstance as StabilityAnalysis;
            // The parent found by FindParent<HydroModel> is compared with != to the analysis's
            // hydro model; any unmet clause, such as an empty reference or a non-StabilityAnalysis
            // instance, returns Success instead.
            if (value is Reference<HeelingForceModel> reference && reference.HasValue && analysis != null && analysis.HydroModel.HasValue
                && reference.Value.FindParent<HydroModel>() != analysis.HydroModel.Value)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.ConflictsWithHydroModel, "Conflicts with hydro model.");
            }

            return ValidationResult.Success;
        }
    }
}
