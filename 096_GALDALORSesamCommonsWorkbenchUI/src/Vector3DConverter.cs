/*
 * Converts 3D vectors to text for display and parses text back. Property items pass their format
 * string as the converter parameter. Conversion to any type other than string, and any failed
 * parse, returns DependencyProperty.UnsetValue instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    [ValueConversion(typeof(Vector3D), typeof(string))]
    public class Vector3DConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value == null)
                {
                    return null;
                }
                var vector = (Vector3D)value;
                var formatString = parameter as string;
                // For example, a format string of F2 becomes the composite format {0:F2}, which
                // passes F2 and the culture to the vector's formatting. Without a format string,
                // the vector formats with a null format.
                if (!string.IsNullOrEmpty(formatString))
                {
                    formatString = "{0:" + formatString + "}";
                    return string.Format(culture, formatString, vector);
                }
                return vector.ToString(null, culture);
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If the target is a Nullable<T> of a Vector3D type, a null input yields null;
            // otherwise a null input yields UnsetValue.
            Type nullable = Nullable.GetUnderlyingType(targetType);
            Type declared = nullable ?? targetType;
            if (typeof(Vector3D).IsAssignableFrom(declared))
            {
                if (value == null)
                {
                    if (nullable != null)
                    {
                        return null;
                    }
                    return System.Windows.DependencyProperty.UnsetValue;
                }
                try
                {
                    // Any exception from the cast or the parse, such as non-string input or
                    // malformed text, becomes UnsetValue.
                    var s = (string)value;
                    return Vector3D.Parse(s, culture);
                }
                catch
                {
                    return System.Windows.DependencyProperty.UnsetValue;
                }
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
