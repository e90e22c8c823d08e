/*
 * A converter for millimetre bindings. Convert passes values through untouched. ConvertBack turns
 * typed text into a double in millimetres: a plain number is taken as millimetres already, while
 * text with a unit is parsed as a Length and converted, so "1.5 m" gives 1500.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using GALDALOR.Nauticus.Commons.PresentationCore.Annotations;
    using QuantityTypes;

    public class LengthMmDoubleConverter : FrameworkElement, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
        CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        CultureInfo culture)
        {
            // NumberStyles.Any is tried first, so a bare number is never interpreted through the
            // length parser.
            if (double.TryParse(value.ToString(), NumberStyles.Any, culture, out var v))
            {
                return v;
            }

            if (UnitProvider.Default.TryParse(typeof(Length), value.ToString(), culture, out var quantity))
            {
                return ((Length)quantity).ConvertTo(Length.Millimetre);
            }

            // Unparseable text becomes null for double? targets, 0.0 for double targets, and is
            // otherwise returned unchanged.
            if (targetType == typeof(double?))
            {
                return null;
            }
            if (targetType == typeof(double))
            {
                return 0.0;
            }

            return value;
        }
    }
}
