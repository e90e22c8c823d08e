/*
 * Turns a double, such as a parent column's ActualWidth, into a DataGridLength so it can drive a
 * column's Width binding; converting back always yields null.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Behavior
{
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new DataGridLength((double)value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)

        {
            return null;
        }
    }
}
