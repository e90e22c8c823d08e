/*
 * Turns a bool binding value into a ribbon variant size, for one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Commons.Plugin.Container
{
	public class RibbonVariantSizeConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only a boxed true gives Medium; false, null or any non-bool value gives Large.
			if (value is bool && (bool)value)
			{
				return VariantSize.Medium;
			}
			return VariantSize.Large;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
