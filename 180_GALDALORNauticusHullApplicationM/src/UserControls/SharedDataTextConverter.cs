/*
 * Turns a WsShareTypes value into the short marker text shown for a share state, and supports only
 * this direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;

[ValueConversion(typeof(WsShareTypes), typeof(string))]
internal class SharedDataTextConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is WsShareTypes)
		{
			if ((WsShareTypes)value == WsShareTypes.Unknown)
			{
				return "";
			}
			if ((WsShareTypes)value == WsShareTypes.SharedShip)
			{
				return "Yes";
			}
			if ((WsShareTypes)value == WsShareTypes.Inherit)
			{
				return "..";
			}
			// A raw value of -1 shows "!"; any other value, or input that is not a WsShareTypes,
			// gives an empty string.
			if ((int)(WsShareTypes)value == -1)
			{
				return "!";
			}
		}
		return string.Empty;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
