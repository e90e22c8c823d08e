/*
 * Inverts the framework's BooleanToVisibilityConverter by wrapping it. Convert maps the inner
 * result Collapsed to Visible and anything else to Collapsed. ConvertBack negates the inner bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	public class InverseBooleanToVisibilityConverter : IValueConverter
	{
		private readonly BooleanToVisibilityConverter _converter = new BooleanToVisibilityConverter();

		public object Convert(object value, Type targetType,
							  object parameter, CultureInfo culture)
		{
			var result = _converter.Convert(value, targetType, parameter, culture) as Visibility?;
			// A true input gives Visible from the inner converter and so Collapsed here, while
			// false gives Visible.
			return result == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType,
								  object parameter, CultureInfo culture)
		{
			var result = _converter.ConvertBack(value, targetType, parameter, culture) as bool?;
			// The inner converter gives true only for Visible, so Visible maps back to false and
			// anything else to true.
			return !result.GetValueOrDefault( );
		}
	}
}
