/*
 * Validates editor text for a quantity converter of type T, accepting it as soon as one check
 * passes. The checks are: blank text, a plain number in the given culture, a quantity parsed by
 * the converter's unit provider once square brackets are removed, or an expression that a
 * LengthParameter accepts. Text that fails every check gets a message asking for units on values
 * combined with parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Service.Model;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    /// <summary>
    /// A validation rule that uses the given converter to attempt a value conversion and fails if it doesn't succeed
    /// </summary>
    public class QuantityConverterValidationRule<T> : BaseValidationRule where T : struct, IQuantity
    {
        private readonly QuantityParameterConverter<T> myConverter;

        public QuantityConverterValidationRule(QuantityParameterConverter<T> myConverter, IEnumerable<ValidationRule> baseRules)
            : base(baseRules)
        {
            this.myConverter = myConverter;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (string.IsNullOrWhiteSpace((string) value))
            {
                return new ValidationResult(true, null);
            }

            var parsed = (string) value;
            double doubleResult;
            if (double.TryParse(parsed, NumberStyles.Float, cultureInfo, out doubleResult))
            {
                return new ValidationResult(true, null);
            }

            // Brackets are stripped only for the later checks, so "[2 m]" is tried as "2 m".
            if (parsed.Contains('['))
            {
                parsed = parsed.Replace("[", String.Empty).Replace("]", String.Empty);
            }

            IQuantity result;
            if (myConverter.GetMyUnitProvider.TryParse(typeof(T), parsed, cultureInfo, out result))
            {
                return new ValidationResult(true, null);
            }

            // This check uses LengthParameter whatever T is.
            if (new LengthParameter().IsExpressionValid(parsed))
            {
                return new ValidationResult(true, null);
            }

            return new ValidationResult(false,
                "Please check syntax. Also note that values shall be given with units when combined with parameters.");
        }
    }
}
