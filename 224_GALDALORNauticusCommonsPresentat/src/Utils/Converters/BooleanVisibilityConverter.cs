/*
 * Maps true to Visible and false to Hidden, or to Collapsed when the parameter is "collapse" in
 * any case. The target type is not checked, and ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
	public class BooleanVisibilityConverter : IValueConverter
	{


		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Visibility baseVisibility = string.Equals(parameter as string, "collapse", StringComparison.InvariantCultureIgnoreCase) ? Visibility.Collapsed : Visibility.Hidden;
			// The cast throws for null or any non-bool value.
			return (bool)value ? Visibility.Visible : baseVisibility;
		}


		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
