/*
 * Converts a bound value to true only when it is an IDictionary with at least one entry;
 * converting back isn't supported.
 */
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    [ValueConversion(typeof (object), typeof (IDictionary))]
    public class DictionaryIsNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var vdon = value as IDictionary;
            // Null, or any value that isn't a dictionary (such as a List), gives false.
            return vdon is not null && vdon.Count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
