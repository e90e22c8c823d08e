/*
 * A two-way WPF value converter between a double and its invariant-culture text, whose reverse
 * direction clamps parsed values to the range 0 to 100. As a markup extension it returns the
 * shared static Converter instance.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    public class OcxToleranceToStringConverter : MarkupExtension, IValueConverter
    {
        public static OcxToleranceToStringConverter Converter = new OcxToleranceToStringConverter();
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double d;
            // Only a boxed double converts; ints and other types give null, and 0.5 is written
            // "0.5" in every culture.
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

            // Commas were replaced with dots, so "12,5" parses to 12.5 in the invariant culture;
            // text that doesn't parse gives null.
            if (!double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d))
            {
                return null;
            }

            // For example "-3" returns 0, "150" returns 100 and "42" returns 42, each as a double.
            if (d < 0)
            {
                return 0d;
            }

            if (d > 100)
            {
                return 100d;
            }

            return d;
        }

        #endregion

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter;
        }
    }
}
