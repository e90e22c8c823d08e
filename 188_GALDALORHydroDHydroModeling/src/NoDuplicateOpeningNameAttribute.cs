/*
 * Validates a list of openings by grouping their names and failing with a localized message when
 * any non-blank name occurs more than once.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Validation attribute which tests if any duplicate <see cref="SingleOpening.Name"/> occur
    /// </summary>
    public class NoDuplicateOpeningNameAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Values that are not lists, and empty lists, pass without inspection.
            if (!(value is System.Collections.IList list) || list.Count == 0)
            {
                return ValidationResult.Success;
            }

            // Items that are not SingleOpening and blank names are ignored. Default case-sensitive
            // string equality is used, so names "A", "A" fail while "A", "a" pass.
            bool duplicateFound = list.OfType<SingleOpening>()
                .Where(c => !string.IsNullOrWhiteSpace(c.Name))
                .GroupBy(c => c.Name)
                .Any(g => g.Count() > 1);

            if (duplicateFound)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.Duplicated, " Opening names have been duplicated.");
            }

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            Duplicated
        }
    }
}
