using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Validates a loading condition collection against the hydro model and the analysis's load
    /// cross sections.
    /// </summary>
    public class LoadingConditionsValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel,
            UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var loadingConditions = value as LoadingConditionsCollection;

            if (loadingConditions?.GetUserDefinedParent() is Analysis analysis)
            {
                // Conflict is reported only for ancestors sharing this analysis's loading
                // conditions and having completeness exceptions for the collection's partner type.
                bool hasConflictingLoadingConditions =
                    analysis.GetAncestors()
                        .ImplementationsOf<IExceptionTestable>()
                        .Any(item => analysis.LoadingConditions == item.LoadingConditions
                                     && item.ExceptionTestResults.GetCompletenessExceptions(loadingConditions.PartnerTypeData).Any());

                // Checked before the mass model rule, so a collection failing both reports the
                // hydro model conflict.
                if (hasConflictingLoadingConditions)
                {
                    return new ValidationResult(Localize(LocalizationKeys.ConflictsWithHydroModel));
                }

                // With any load cross section, no condition may use a user-defined or mass matrix
                // mass model. This ignores the analysis mass selection, unlike the per-condition
                // check.
                if (analysis.LoadCrossSections.Any())
                {
                    if (loadingConditions.Any(lc => lc.MassModel is UserDefinedMass || lc.FormFeature_IsMassMatrixMassModel == true))
                    {
                        return new ValidationResult(
                            Localize(
                                LocalizationKeys
                                    .UserDefinedOrMassMatrixMassModelIsNotAllowedWithLoadCrossSections));
                    }
                }
            }

            return ValidationResult.Success;
        }
    }
}
