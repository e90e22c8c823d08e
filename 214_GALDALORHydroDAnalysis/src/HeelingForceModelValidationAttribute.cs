using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Rejects a heeling force collection that an ancestor of its analysis reports as incomplete.
    /// </summary>
    public class HeelingForceModelValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            ConflictsWithHydroModel
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var heelingForceModel = value as HeelingForceCollection;

            if (heelingForceModel?.GetUserDefinedParent() is Analysis analysis)
            {
                // Ancestors are taken from the analysis here, not from the collection itself. Only
                // items sharing this analysis's heeling force model are considered.
                var conflicts = analysis.GetAncestors()
                    .ImplementationsOf<IExceptionTestable>()
                    .Any(item => analysis.HeelingForceModel == item.HeelingForceModel
                                 && item.ExceptionTestResults.GetCompletenessExceptions(heelingForceModel.PartnerTypeData).Any());

                if (conflicts)
                {
                    return new ValidationResult(Localize(LocalizationKeys.ConflictsWithHydroModel));
                }
            }

            return ValidationResult.Success;
        }
    }
}
