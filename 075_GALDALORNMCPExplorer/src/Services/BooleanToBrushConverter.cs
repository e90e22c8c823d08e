/*
 * Maps a boolean binding value to a WPF brush: true shows green, while false, null or any
 * non-boolean value shows red.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDALOR.NMCP.Explorer.Services
{
    class BooleanToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((value as bool?).HasValue)
            {
                if (!(value as bool?).Value)
                {
                    return Brushes.Red;
                }
                return Brushes.Green;
            }
            return Brushes.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Compares by reference against the shared green brush, so any other brush, or null,
            // converts back to false.
            if (value as Brush == Brushes.Green)
            {
                return true;
            }
            return false;
        }
    }
}
