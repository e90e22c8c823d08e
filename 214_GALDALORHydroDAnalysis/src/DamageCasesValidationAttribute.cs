using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Rejects a damage case collection that an ancestor in the hydro model reports as incomplete.
    /// </summary>
    public class DamageCasesValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var damageCasesCollection = value as DamageCasesCollection;

            // Only collections whose user-defined parent is an Analysis are checked; anything
            // else, including null, passes.
            if (damageCasesCollection?.GetUserDefinedParent() is Analysis analysis)
            {
                // Only ancestors that use this analysis's damage cases count, and only
                // completeness exceptions for the collection's partner type.
                var conflicts =
                    damageCasesCollection.GetAncestors()
                        .ImplementationsOf<IExceptionTestable>()
                        .Any(item => analysis.GetDamageCasesCollection() == item.DamageCases
                                     && item.ExceptionTestResults.GetCompletenessExceptions(
                                         damageCasesCollection.PartnerTypeData).Any());
                if (conflicts)
                {
                    return new ValidationResult(Localize(LocalizationKeys.ConflictsWithHydroModel));
                }
            }

            return ValidationResult.Success;
        }
    }
}
