/*
 * Two WPF validation rules that check a text value against a numeric range. The text is parsed
 * through DatagridLengthParameter and compared using its ValueInMillimeter. GetBoundValue unwraps
 * a BindingExpression, which is what the rule receives when it runs at the UpdatedValue step. The
 * derived rule also accepts one exact default value that lies outside the range.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class ValidationRuleMinMaxValue : ValidationRule
    {
        protected readonly double _minValue;
        protected readonly double _maxValue;
        protected readonly string _errorMessage;

        public ValidationRuleMinMaxValue(double minValue, double maxValue, string errorMessage)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            _errorMessage = errorMessage;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Null values and values that are not strings pass, so only text is range-checked.
            if (value != null)
            {
                var stringValue = GetBoundValue(value) as string;
                if (stringValue != null)
                {
                    var lengthParameter = new DatagridLengthParameter(stringValue);
                    var intputValue = lengthParameter.ValueInMillimeter;
                    if (IsErrorValue(intputValue))
                    {
                        return new ValidationResult(false, ErrorText());
                    }
                }
            }

            return ValidationResult.ValidResult;
        }

      protected object GetBoundValue(object value)
        {
            // Reads the source property by reflection from the binding's data item, using the
            // resolved property name. For the editor's binding that is the Expression property on
            // the control itself. A missing property yields null, which then passes.
            if (value is BindingExpression binding)
            {
                if (binding.DataItem == null)
                {
                    // Without a data item the expression itself is returned. It is not a string,
                    // so validation passes.
                    return value;
                }

                var propertyName = binding.ResolvedSourcePropertyName;
                return binding.DataItem.GetType().GetProperty(propertyName)?.GetValue(binding.DataItem, null);
            }

            return value;
        }

        protected virtual bool IsErrorValue(double value)
        {
            // Bounds are inclusive. With min 0 and max 100, 100 passes and 150 fails. NaN compares
            // false both ways, so it passes.
            return value < this._minValue || value > this._maxValue;
        }

        private string ErrorText()
        {
            // A null or empty message falls back to text with bounds formatted without decimals in
            // the current culture, for example "Value must be between 0 and 100".
            return string.IsNullOrEmpty(_errorMessage)?$"Value must be between {this._minValue.ToString("F0")} and {this._maxValue.ToString("F0")}": _errorMessage;
        }
    }

    public class ValidationRuleMinMaxDefaultValue : ValidationRuleMinMaxValue
    {
        private readonly double _defaultValue;

        public ValidationRuleMinMaxDefaultValue(double minValue, double maxValue, double defaultValue,string errorMessage) : 
            base(minValue,maxValue, errorMessage)
        {
            _defaultValue = defaultValue; 
        }

        protected override bool IsErrorValue(double value)
        {
            // Exact equality with the default overrides the range. With min 10, max 100 and
            // default 0, 0 passes but 5 fails.
            return (value < _minValue || value > _maxValue) && value != _defaultValue;
        }
    }
}
