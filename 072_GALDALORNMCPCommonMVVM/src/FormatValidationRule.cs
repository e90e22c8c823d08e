/*
 * Checks text typed into a bound field by trying to parse it as a number for the given property
 * type, using the calculation context for units. A non-empty string that the parser cannot read
 * gives a failed result. Null, empty and non-string values always pass.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class FormatValidationRule : ValidationRule
    {
        private readonly Type _propertyType;
        private readonly CalculationContext _context;

        public FormatValidationRule(Type propertyType,CalculationContext context)
        {
            _propertyType = propertyType;
            _context = context;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!string.IsNullOrEmpty(value as string))
            {
                ValidationResult result = new ValidationResult(false, "This input format is invalid");
                object an = UnitHelper.TryParseNumber(value, _propertyType,_context);
                if (an == null)
                {
                    return result;
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
