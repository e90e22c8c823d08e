/*
 * Validates a list of AngleInterval items. It fails with a localized message when the list is null
 * or empty, fails when any interval reports errors, and succeeds otherwise.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    public class AnglesItemsValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            Empty,
            InvalidAngleIntervals
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // The value is cast directly to RelationalList<AngleInterval>, so this attribute
            // belongs only on a property of that type.
            RelationalList<AngleInterval> value2 = (RelationalList<AngleInterval>)value;
            if (value2.IsNullOrEmpty())
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.Empty, "No angle intervals defined.");
            }
            // The per-item check relies on each interval's own validation, such as a positive step
            // and To not below From.
            if (value2.Any((AngleInterval x) => x.HasErrors()))
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidAngleIntervals, "Invalid angle intervals found.");
            }
            return ValidationResult.Success;
        }
    }
}
