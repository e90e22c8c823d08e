/*
 * Multi-binding converter that shows one shared text when every bound value prints the same. On
 * the way back it writes an edited number to all sources, which must share one numeric type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class EqualValuesToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.Length < 2) return null;
            for (int i = 1; i < value.Length; i++)
            {
                if (value[i - 1] == null || value[i] == null) return null;
                // Values are compared by their text, so an int 5 and a double 5 both print "5" and
                // count as equal. Any mismatch or null value yields null, so nothing is shown.
                if (value[i].ToString() != value[i - 1].ToString()) return null;
            }
            return value[0].ToString();
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            if (value == null || targetType == null || targetType.Length < 2) return null;
            if (targetType.Distinct().Count() != 1) return null;
            if (!(value is string)) return null;
            if (targetType[0] != typeof(double) && targetType[0] != typeof(int)) throw new NotImplementedException();
            return targetType.Select(type => type == typeof(double) ? double.Parse((string) value) : int.Parse((string) value)).Cast<object>().ToArray();
        }
    }
}
