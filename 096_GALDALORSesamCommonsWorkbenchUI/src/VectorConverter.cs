/*
 * Converts 2D vectors to and from text in the given culture. Unsupported target types and
 * unparseable input return DependencyProperty.UnsetValue instead of throwing.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Vector = OBBEBEX.One.Geometry.Vector;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    [ValueConversion(typeof(Vector), typeof(string))]
    public class VectorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                if (value == null)
                {
                    return null;
                }
                // The converter parameter is not used, so formatting depends only on the culture.
                return ((Vector)value).ToString(culture);
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nullable<T> targets are unwrapped, so a null value can clear a nullable vector; a
            // non-nullable target gets UnsetValue for null.
            Type nullable = Nullable.GetUnderlyingType(targetType);
            Type declared = nullable ?? targetType;
            if (typeof(Vector).IsAssignableFrom(declared))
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
                    // A non-string value fails the cast and, like malformed text, ends as
                    // UnsetValue.
                    var s = (string)value;
                    return Vector.Parse(s, culture);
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
