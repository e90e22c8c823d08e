/*
 * Inverts a bool into a Visibility. False gives Visible, and true gives Hidden, or Collapsed when
 * the parameter is "collapse" in any letter case. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters 
{
	public class BooleanNotVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any target type other than Visibility throws.
			if (targetType != typeof(Visibility))
				throw new InvalidOperationException("This converter is only for converting boolean values to 'Visibility' value.");

			// The unboxing cast throws for null or any non-bool value.
			bool isVisible = !(bool)value;
			Visibility invisibleResult = string.Equals(parameter as string, "collapse", StringComparison.InvariantCultureIgnoreCase) ? Visibility.Collapsed : Visibility.Hidden;
			return isVisible ? Visibility.Visible : invisibleResult;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
