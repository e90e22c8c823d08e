/*
 * Converts between invariant-culture number text and doubles. Convert parses a string into a
 * double, treating blank text as 0.0. ConvertBack accepts a string, int or double and returns
 * invariant text, dropping a trailing unit after the first space.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows.Data;

    using GALDALOR.Nauticus.Commons.PresentationCore.Annotations;

    public class StringToDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // NumberStyles.Number in the invariant culture reads "1,234.5" as 1234.5. Text that
            // cannot be parsed makes double.Parse throw.
            return !string.IsNullOrWhiteSpace((string)value) ? double.Parse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture) : 0.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }

            var doubleValue = 0.0;
            if (value is string)
            {
                var stringValue = value as string;
                var index = stringValue.IndexOf(" ");
                var stringValueWithoutUnit = stringValue;

                if (index > -1)
                {
                    // Everything from the first space onward is dropped, so "1,234.5 mm" becomes
                    // "1,234.5" before parsing.
                    stringValueWithoutUnit = stringValue.Substring(0, index);
                }
                if (!double.TryParse(stringValueWithoutUnit, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
                {
                    // Unparseable text is returned unchanged.
                    return value;
                }
            }
            else if (value is int)
            {
                doubleValue = (int)value;
            }
            else if (value is double)
            {
                doubleValue = (double)value;
            }

            // Values of any other type keep the initial 0.0 and so come back as "0".
            return doubleValue.ToString(CultureInfo.InvariantCulture);
        }
    }
}
