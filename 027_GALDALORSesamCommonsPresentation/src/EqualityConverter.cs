/*
 * One-way converter returning a boxed bool: whether the bound value equals the converter parameter
 * by object.Equals. Current is a shared instance.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;


namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class EqualityConverter : IValueConverter
    {
        public static readonly EqualityConverter Current = new EqualityConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return object.Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported; UnsetValue means no value is written to the
            // source.
            return DependencyProperty.UnsetValue;
        }
    }
}
