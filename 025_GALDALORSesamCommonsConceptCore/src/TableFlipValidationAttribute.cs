/*
 * Validates a table's flip flag. Unflipped values and objects that are not tables pass. A flipped
 * table fails with a localized message when its actual items would give too many Word table
 * columns.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class TableFlipValidationAttribute : LocalizedValidationAttribute
    {
        private enum LocalizationKeys
        {
            TooManyColumnsToBeGeneratedInWord
        }

        protected override System.ComponentModel.DataAnnotations.ValidationResult
            IsValid(object value, System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // A null value converts to false, so it passes.
            bool flipped = System.Convert.ToBoolean(value);
            if (!flipped)
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            Table table = validationContext.ObjectInstance as Table;
            if (table == null)
            {
                return System.ComponentModel.DataAnnotations.ValidationResult.Success;
            }

            var items = table.GetActualItems();
            // Each item counts as a column, so at most MaxColumnNumberForWordTable minus one items
            // pass; with a maximum of 10, nine items pass and ten fail. A null item list passes.
            if (items != null && items.Count > Table.MaxColumnNumberForWordTable - 1)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.TooManyColumnsToBeGeneratedInWord, "There are too many columns to be generated in Word after it is flipped.");
            }

            return System.ComponentModel.DataAnnotations.ValidationResult.Success;
        }
    }
}
