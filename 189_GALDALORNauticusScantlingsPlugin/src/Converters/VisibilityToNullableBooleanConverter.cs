/*
 * Two-way converter between a Visibility and a checkbox-style boolean: Visible maps to true and
 * any other Visibility maps to false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Converters
{
    public class VisibilityToNullableBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Visibility) return ((Visibility) value) == Visibility.Visible;
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False maps back to Collapsed, not Hidden. Null and any other input return DoNothing,
            // which leaves the bound target unchanged.
            if (value is bool?) return ((bool?)value) == true ? Visibility.Visible : Visibility.Collapsed;
            if (value is bool) return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
            return Binding.DoNothing;
        }
    }
}
