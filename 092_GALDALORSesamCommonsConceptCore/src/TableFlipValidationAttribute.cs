/*
 * Validates a table's flip flag. When flipping is on, it rejects a table whose actual items would
 * exceed the Word column limit; every other case succeeds.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class TableFlipValidationAttribute : LocalizedValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Convert.ToBoolean gives false for null, so a null value passes.
            var isFlipped = Convert.ToBoolean(value);
            if (!isFlipped)
                return ValidationResult.Success;

            // Objects that are not a Table are not checked.
            var table = validationContext.ObjectInstance as Table;
            if (table == null)
                return ValidationResult.Success;

            var tableProperties = table.GetActualItems();
            // "Count > Max - 1" means the count reaching the limit fails. With a limit of 10, 10
            // items fail and 9 pass. A null item list passes.
            if (tableProperties != null && tableProperties.Count > Table.MaxColumnNumberForWordTable - 1)
                return CreateLocalizedResult(validationContext, LocalizationKeys.TooManyColumnsToBeGeneratedInWord,
                                             "There are too many columns to be generated in Word after it is flipped.");

            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            [LocalizationString("ConceptModelBaseClasses_TableFlipValidationAttribute_TooManyColumnsToBeGeneratedInWord")]
            TooManyColumnsToBeGeneratedInWord
        }
    }
}
