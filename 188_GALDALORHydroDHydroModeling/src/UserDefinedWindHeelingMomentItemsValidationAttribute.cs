/*
 * Rejects a wind heeling moment table that holds no values and reports a localized message.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    public class UserDefinedWindHeelingMomentItemsValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var observableTable = (ObservableTable<Torque>)value;
            if (IsEmpty(observableTable))
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.Empty, "No heeling moments defined.");
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Empty means either no rows or a first row with no entries. Only the first row is
        /// inspected, so a table whose first row is empty counts as empty even if later rows hold
        /// moments.
        /// </summary>
        private static bool IsEmpty(ObservableTable<Torque> items)
        {
            return !items.Any() || !items.First().Any();
        }

        private enum LocalizationKeys
        {
            Empty
        }
    }
}
