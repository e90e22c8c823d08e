/*
 * Runs a shared first check for validation rules: the rules given to the constructor are applied
 * in order to the same value and culture.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;

    /// <summary>
    /// This base validation rule class is being used by framed parameter converter.
    /// </summary>
    public abstract class BaseValidationRule : ValidationRule
    {
        private readonly IEnumerable<ValidationRule> baseValidators;

        protected BaseValidationRule(IEnumerable<ValidationRule> baseRules)
        {
            this.baseValidators = baseRules;
        }

        protected ValidationResult BaseValidation(object value, CultureInfo cultureInfo)
        {
            if (!this.baseValidators.Any())
            {
                return new ValidationResult(true, null);
            }

            // Select is lazy, so rules after the first failure are not run. If every rule passes,
            // a new valid result is returned.
            return this.baseValidators.Select(v => v.Validate(value, cultureInfo))
                .FirstOrDefault(r => !r.IsValid) ?? new ValidationResult(true, null);
        }
    }
}
