using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using QuantityTypes;
using Length = QuantityTypes.Length;
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils
{
    /// <summary>
    /// Returns false for a null value or a row whose symmetry is read-only, and true for anything
    /// else, so the symmetry editor is enabled by default.
    /// </summary>
    public class SymConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is YZGridRow row)
            {
                if (row.SymIsReadOnly)
                {
                    return false;
                }
            }
            else if(value == null)
            {
                return false;
            }
            return true;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    [ValueConversion(typeof(bool), typeof(Visibility))]
    public sealed class BoolToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// The visibility to use when the value is true (default is <see cref="Visibility.Visible"/>).
        /// </summary>
        public Visibility TrueValue { get; set; }

        /// <summary>
        /// The visibility to use when the value is false (default is <see cref="Visibility.Collapsed"/>).
        /// </summary>
        public Visibility FalseValue { get; set; }

        public BoolToVisibilityConverter()
        {
            // TrueValue is left at its default, which is Visible for the Visibility enum.
            FalseValue = Visibility.Collapsed;
        }

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Values that are not bool give null, so the binding uses its fallback.
            if (!(value is bool))
                return null;
            return (bool)value ? TrueValue : FalseValue;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (object.Equals(value, TrueValue))
                return true;
            if (object.Equals(value, FalseValue))
                return false;
            return null;
        }
    }
    public sealed class StringerVisibilityConverter : IValueConverter
    {
        public static bool ShowStringers { get; set; }

        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The static switch overrides every bound value: while it is off, stringers are
            // collapsed whatever the row says.
            if (!ShowStringers) return Visibility.Collapsed;

            if (value is bool tIsVisible && tIsVisible)
                return Visibility.Visible;

            return Visibility.Collapsed;
        }

        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Binding converter from length (double) to a string
    /// </summary>
    public class LengthMillimeterConverter : FrameworkElement, IValueConverter
    {
        /// <summary>
        /// Converts a <see cref="double"/> to a <see cref="string"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.  If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is double input)
            {
                if (targetType == typeof(string))
                {
                    // Use specified format or general double to string conversion.
                    string format = parameter as string;
                    if (format != null)
                    {
                        try
                        {
                            return input.ToString(format, culture);
                        }
                        catch
                        {
                            // Ignore the exception.
                            //
                            // Note: This exception may be 
                            // FormatException or ArgumentException.
                        }
                    }
                    // G15 keeps up to 15 significant digits, so a value like 1250.5 shows as
                    // 1250.5 with no trailing zeros.
                    return input.ToString("G15", culture);
                }
            }
            return value;
        }

        /// <summary>
        /// Converts a <see cref="string"/> to a <see cref="double"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">Custom conversion parameter to use.</param>
        /// <param name="culture">The culture to be used by the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value is string valueStr)
            {
                // A plain number is taken as millimetres as typed; only text with units goes
                // through Length parsing. For example, "1.2 m" becomes 1200.
                if (double.TryParse(valueStr, NumberStyles.Float | NumberStyles.AllowThousands, culture, out var len))
                    return len;
                if (String.IsNullOrEmpty(valueStr))
                {
                    if (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    {
                        return null; // Nullable type
                    }
                }
                else if (!String.IsNullOrEmpty(valueStr) && Length.TryParse(valueStr, null, null, out var length))
                {
                    return length.ConvertTo(Length.Millimetre);
                }
            }
            
            // Text that cannot be parsed is returned unchanged, so the binding reports a
            // conversion error.
            return value;
        }
    }
}
