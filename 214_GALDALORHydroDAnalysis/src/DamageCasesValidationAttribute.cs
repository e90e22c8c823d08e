/*
 * Validates a DamageCases reference on a stability analysis, and fails when the referenced
 * object's HydroModel parent differs from the analysis's own hydro model.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class DamageCasesValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The chosen DamageCases must belong to the hydro model the analysis is set to.
            var analysis = validationContext.ObjectInstance as StabilityAnalysis;
            // All clauses must hold for a failure, so a value of another type, an empty reference,
            // a context object that is not a StabilityAnalysis, or an analysis with no hydro model
            // all pass.
            if (value is Reference<DamageCases> reference && reference.HasValue && analysis != null && analysis.HydroModel.HasValue
                && reference.Value.FindParent<HydroModel>() != analysis.HydroModel.Value)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.ConflictsWithHydroModel, "Conflicts with hydro model.");
            }

            return ValidationResult.Success;
        }
    }
}
