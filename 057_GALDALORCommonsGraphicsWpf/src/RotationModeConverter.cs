/*
 * Converts a RotationMode to HelixToolkit's CameraRotationMode for one-way WPF bindings, and
 * reverse conversion is refused.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using HelixToolkit.Wpf;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [ValueConversion(typeof(RotationMode), typeof(CameraRotationMode))]
    public class RotationModeConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-RotationMode value throws on this unboxing cast.
            RotationMode mode = (RotationMode)value;

            // Only Trackball maps to Trackball, and every other value becomes Turntable.
            return mode == RotationMode.Trackball ? CameraRotationMode.Trackball : CameraRotationMode.Turntable;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
