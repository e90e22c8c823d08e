/*
 * Binding converter that shows an int or double as whole-number text and parses edited text back
 * to the int or double type the binding target requests.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class DoubleOrIntValueToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Doubles round to the nearest integer, with halves going to the even neighbour: 2.5
            // shows as 2 and 3.5 as 4.
            return (value is double ? System.Convert.ToInt32(value) : ((int)value)).ToString(culture);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string)) return null;
            if (targetType != typeof(double) && targetType != typeof(int)) throw new NotImplementedException();
            return targetType == typeof(double) ? double.Parse((string)value) : int.Parse((string)value);
        }   
    }
}
