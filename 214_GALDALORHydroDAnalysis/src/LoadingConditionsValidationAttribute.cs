/*
 * Validates a LoadingConditions reference on a stability analysis, and reports
 * ConflictsWithHydroModel when the reference sits under a different HydroModel than the one the
 * analysis uses.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public class LoadingConditionsValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel,
            UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The chosen LoadingConditions must belong to the hydro model the analysis is set to.
            var analysis = validationContext.ObjectInstance as StabilityAnalysis;
            // A conflict needs every clause to be true: a non-empty Reference<LoadingConditions>,
            // a StabilityAnalysis owner with a hydro model set, and differing HydroModel parents;
            // anything else falls through to Success.
            if (value is Reference<LoadingConditions> reference && reference.HasValue && analysis != null && analysis.HydroModel.HasValue
                && reference.Value.FindParent<HydroModel>() != analysis.HydroModel.Value)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.ConflictsWithHydroModel, "Conflicts with hydro model.");
            }

            return ValidationResult.Success;
        }
    }
}
