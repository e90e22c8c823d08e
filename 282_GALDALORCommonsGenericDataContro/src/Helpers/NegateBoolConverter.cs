using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Turns a read-only flag into an enabled flag and back: true gives false, false gives true; a value that is no bool
    /// is passed on unchanged.
    /// </summary>
    public class NegateBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : value;
        }
    }
}
