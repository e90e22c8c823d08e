/*
 * Converts between a nullable Angle and an AngleViewModel for WPF bindings. Null becomes a view
 * model with no angle, and a boxed Angle is wrapped; converting back unwraps the view model's
 * Angle. Any other input gives DependencyProperty.UnsetValue, so the binding uses its fallback
 * instead of receiving a wrong type.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Angle = QuantityTypes.Angle;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    [ValueConversion(typeof(Angle?), typeof(AngleViewModel))]
    public class AngleToViewModelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return new AngleViewModel(null);
            }

            // A boxed Angle unboxes to Angle? here; any other type gives null and ends in
            // UnsetValue.
            var nullableAngle = value as Angle?;
            if (nullableAngle != null)
            {
                return new AngleViewModel(nullableAngle);
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var angleViewModel = value as AngleViewModel;
            if (angleViewModel != null)
            {
                return angleViewModel.Angle;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
