/*
 * A two-way WPF value converter between a double and its invariant-culture text, with negative
 * input clamped to zero on the way back. As a markup extension it hands out the shared static
 * Converter instance when used from XAML.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class OcxHullToleranceToStringConverter : MarkupExtension, IValueConverter
    {
        public static OcxHullToleranceToStringConverter Converter = new OcxHullToleranceToStringConverter();
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double d;
            // Only a boxed double converts, and any other type gives null; 0.5 is written "0.5" in
            // every culture.
            if (value is double)
            {
                d = (double)value;
            }
            else
            {
                return null;
            }

            // If this isn't set to Invariant Culture the comma and spaces can disturb the parsing.
            return d.ToString(CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str = value as string;

            if (str == null)
            {
                return null;
            }

            // It should be a floating point and not a comma.
            str = str.Replace(",", ".");
            double d;

            // Because commas were replaced first, "1,5" parses to 1.5 and "1,000" becomes "1.000",
            // which parses to 1; text that still doesn't parse gives null.
            if (!double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
            {
                return null;
            }

            // The conditional has type double, so an input of -2 comes back as a boxed 0.0.
            return d < 0 ? 0 : d;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter;
        }
    }
}
