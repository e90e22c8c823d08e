/*
 * Supplies WPF binding converters and validation rules for data fields. InfiniteValueConverter
 * shows huge magnitudes as NaN and turns an empty edit back into 0. ValidationRuleValueKind
 * describes one comparison against a number or a string, and ValidationRuleValue applies it during
 * validation. ValidationRuleList instead looks up the bound property in a shared error list. The
 * two ValidationConverter classes read the ValidationError a rule produced and return a brush in
 * that rule's color: the frame converter handles value rules and the background converter handles
 * list rules.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    public class InfiniteValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                double valueInDouble;

                if (value is string)
                {
                    if (!double.TryParse(value as string, out valueInDouble))
                        return value;
                }
                else
                {
                    valueInDouble = System.Convert.ToDouble(value);
                }

                // Any value at or beyond plus or minus 1E+99 displays as NaN, so 2E+100 becomes
                // NaN while 5E+98 is returned unchanged.
                if (valueInDouble >= 1E+99 || valueInDouble <= -1E+99)
                {
                    return double.NaN;
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only an empty string is replaced, by 0; null and other text pass through for the
            // binding to convert.
            return value != null && value is string && string.IsNullOrEmpty(value as string) ? "0" : value;
        }
    }

    public class ValidationConverterFrame : IValueConverter
    {
 
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null && value is ValidationError)
			{
                ValidationError err = value as ValidationError;
                // Value rules carry their own color; any other rule falls back to
                // GenericDataControl.GetColorMissing().
                if(err.RuleInError is ValidationRuleValue)
                {
					return new SolidColorBrush((err.RuleInError as ValidationRuleValue).Color);
				}
				else
                {
					return new SolidColorBrush(GenericDataControl.GetColorMissing());
				}
            }
			return null;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}
	public class ValidationConverterBackground : IValueConverter
    {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null && value is ValidationError)
			{
                ValidationError err = value as ValidationError;
                // Only list rules color the background; any other rule, or a value that is not a
                // ValidationError, yields null.
                if (err.RuleInError is ValidationRuleList)
					return new SolidColorBrush((err.RuleInError as ValidationRuleList).Color);
			}
			return null;
		}
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return null;
		}
	}

	public class ValidationRuleValueKind
    {
        public enum EKind
        {
            EKind_LE,
            EKind_LT,
            EKind_GE,
            EKind_GT,
            EKind_EQ,
            EKind_NE,
            EKind_NaN
        }

        public enum EType
        {
            EType_double,
            EKind_string
        }

        /// <summary>
        /// Only one of strValue and dbvalue is used, chosen by Type.
        /// </summary>
        public string strValue;
        public double dbvalue;
        public string errorText;
        /// <summary>
        /// Kind names the condition that counts as an error, not the one that passes.
        /// </summary>
        public EKind Kind;
        public EType Type;
        public ValidationRuleValueKind(double value, EKind EKind, string errorText)
		{
			Type = EType.EType_double;
			dbvalue = value;
			this.errorText = errorText;
			Kind = EKind;

		}
		public ValidationRuleValueKind(string value, string errorText)
		{
			Type = EType.EKind_string;
			strValue = value;
			this.errorText = errorText;
            Kind = EKind.EKind_EQ;
		}
		/// <summary>
		/// For numeric rules the text must parse, and text that is not a number is never an error
		/// here; with EKind_GT and dbvalue 100, "150" is an error, while "50" and "abc" are not.
		/// </summary>
		public bool IsError(string strValue)
        {
			switch (Type)
            {
                case EType.EType_double:
                    {
						double value;
						if (double.TryParse(strValue, out value))
							return IsErrorDouble(value);
					}
					break;
                case EType.EKind_string:
                    return IsErrorString(strValue);
            }
            return false;
        }
		/// <summary>
		/// For example EKind_LE with dbvalue 0 flags 0 and -3 but accepts 5; EKind_EQ and EKind_NE
		/// use exact double comparison.
		/// </summary>
		public bool IsErrorDouble(double value)
		{
			bool retVal = false;
			switch (Kind)
			{
				case EKind.EKind_LE:
					if (value <= dbvalue)
						retVal = true;
					break;
				case EKind.EKind_LT:
					if (value < dbvalue)
						retVal = true;
					break;
				case EKind.EKind_GE:
					if (value >= dbvalue)
						retVal = true;
					break;
				case EKind.EKind_GT:
					if (value > dbvalue)
						retVal = true;
					break;
				case EKind.EKind_EQ:
					if (value == dbvalue)
						retVal = true;
					break;
				case EKind.EKind_NE:
					if (value != dbvalue)
						retVal = true;
					break;
				case EKind.EKind_NaN:
                    if(double.IsNaN(value))
                        return true;
					break;
			}
			return retVal;
        }
		/// <summary>
		/// Only EQ and NE apply to strings; every other kind returns false.
		/// </summary>
		public bool IsErrorString(string value)
		{
			bool retVal = false;
			switch (Kind)
			{
				case EKind.EKind_EQ:
                    retVal = value == strValue;
					break;
                case EKind.EKind_NE:
                    retVal = value != strValue;
                    break;
			}
			return retVal;
		}
    }
    public class ValidationRuleValue : ValidationRule
    {
 		private ValidationRuleValueKind _valueKind;
		private Color _color;
		public ValidationRuleValue(ValidationRuleValueKind valueKind, Color color)
		{
			_valueKind = valueKind;
			_color = color;
		}
		public Color Color
		{
			get { return _color; }
		}
        /// <summary>
        /// A value that is not a string reaches the checks as null, which fails the double parse
        /// and so passes numeric rules, while string rules compare null against strValue.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
			switch (_valueKind.Type)
			{
				case ValidationRuleValueKind.EType.EType_double:
                    {
						string str = value as string;
						if (_valueKind.IsError(str))
							return new ValidationResult(false, _valueKind.errorText);
					}
					break;
				case ValidationRuleValueKind.EType.EKind_string:
                    {
						string str = value as string;
						if (_valueKind.IsErrorString(str))
							return new ValidationResult(false, _valueKind.errorText);
					}
					break;
			}
			return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Marks fields that are flagged in a shared ErrorEntry list, and its Color is what
    /// ValidationConverterBackground paints.
    /// </summary>
    public class ValidationRuleList : ValidationRule
    {
        private readonly ObservableList<ErrorEntry> _list;
        private Color _color;

        // Errortext for Tooltip
        public string errorText;
        public ValidationRuleList(ObservableList<ErrorEntry> list, string errorText, Color color)
        {
            _list = list;
            _color = color;
            this.errorText = errorText;
        }
        public Color Color
        {
            get { return _color; }
        }
        /// <summary>
        /// The value-only overload always passes; the real check needs the binding, so it lives in
        /// the overload that receives the owner, which the WPF binding engine calls.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            return ValidationResult.ValidResult;
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo, BindingExpressionBase owner)
		{
            var binding = owner as BindingExpression;
            // The lookup key is the binding path with .Expression removed, so a field bound to
            // Length.Expression matches the entry keyed Length.
            string key = binding.ParentBinding.Path.Path;
            key =key.Replace(".Expression", "");
            // Only the first entry with the matching key is considered, and it is checked against
            // the TextBox's current text rather than the value argument; the field fails only when
            // that entry is flagged and IsFlagedValue accepts the text.
            foreach (ErrorEntry entry in _list)
            {
                // find the entry
                if (key != entry.Key) continue;
                var textBox = binding.Target as TextBox;
                if (textBox == null) break;
                if (!entry.Flag || !entry.IsFlagedValue(textBox.Text)) break; 
                return new ValidationResult(false, this.errorText);
            }
            return ValidationResult.ValidResult;
        }
	}
}
