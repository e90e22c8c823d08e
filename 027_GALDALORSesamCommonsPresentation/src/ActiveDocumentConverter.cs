/*
 * Binding converter that lets ContentViewModel instances pass through unchanged in both
 * directions. Any other value, null included, becomes DependencyProperty.UnsetValue.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ActiveDocumentConverter : IValueConverter
	{
		#region IValueConverter Members


		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is ContentViewModel)
			{
				return value;
			}
			else
			{
				// UnsetValue makes the binding use its fallback or default value instead of a
				// foreign object.
				return DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is ContentViewModel)
			{
				return value;
			}
			else
			{
				return DependencyProperty.UnsetValue;
			}
		}

		#endregion
	}
}
