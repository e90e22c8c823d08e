/*
 * Shows a grid row at automatic height when the bound bool is true, and collapses it to a
 * zero-pixel height when it is false. ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    [ValueConversion(typeof(bool), typeof(GridLength))]
	public class BooleanToGridRowHeightConverter : IValueConverter
	{
		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
            // The cast throws for null or any non-bool value.
            if ( (bool)(value) )
                return new GridLength(1, GridUnitType.Auto);
            else
                return new GridLength(0);
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
		    return null;
        }
	}
}
