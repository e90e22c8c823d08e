/*
 * Converts between WPF Visibility and bool in either direction for bindings. Inverted makes
 * Convert go from bool to Visibility, and ConvertBack then goes the other way. Not flips what the
 * boolean means.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Commons.SurfaceGeometry.Converters
{
    public class VisibilityToBoolConvertor : IValueConverter
    {
        public bool Inverted { get; set; }
        public bool Not { get; set; }

        private object VisibilityToBool(object value)
        {
            // Any other input type, including null, yields DependencyProperty.UnsetValue instead
            // of a converted value.
            if (value is not Visibility visibility)
            {
                return DependencyProperty.UnsetValue;
            }

            // Only Visible maps to true, and Hidden and Collapsed both give false. Not then swaps
            // the result through the XOR.
            return visibility == Visibility.Visible ^ Not;
        }

        private object BoolToVisibility(object value)
        {
            if (value is not bool b)
            {
                return DependencyProperty.UnsetValue;
            }
            // False maps to Collapsed and never to Hidden, so Hidden becomes Collapsed after a
            // round trip.
            return b ^ Not ? Visibility.Visible : Visibility.Collapsed;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Inverted ? BoolToVisibility(value) : VisibilityToBool(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Inverted ? VisibilityToBool(value) : BoolToVisibility(value);
        }
    }
}
