/*
 * Type converter that formats doubles with one decimal below 10000 in magnitude and in scientific
 * notation otherwise, and parses text back with the given culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Converts double to string based on the numerical value to prevent bad text appearance
    /// </summary>
    public class XSectPropertyConverter : DoubleConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (culture == null)
            {
                // With no culture given, formatting uses the invariant culture and so a '.'
                // separator.
                culture = CultureInfo.InvariantCulture;
            }

            if (destinationType == typeof(string) && value is double d)
            {
                // For example, 1234.56 gives "1234.6" and 12345.0 gives "1.235E+004" (three
                // decimals, signed three-digit exponent).
                return d.ToString(Math.Abs(d) < 10000 ? "0.0" : "E3", culture.NumberFormat);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string e)
            {
                // Text that is not a number makes double.Parse throw a FormatException; a null
                // culture means the current culture is used here.
                return double.Parse(e, culture);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }
}
