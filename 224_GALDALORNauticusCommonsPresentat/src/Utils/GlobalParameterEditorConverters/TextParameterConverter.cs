/*
 * Passes text through to the editor unchanged. On the way back it cuts text to MaxTextLength
 * characters when a limit is set.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
	public class TextParameterConverter : GlobalParameterConverter
	{
		/// <summary>
		/// The default of 0 means there is no length limit.
		/// </summary>
		public static readonly DependencyProperty MaxTextLengthProperty =
			DependencyProperty.Register("MaxTextLength", typeof(uint), typeof(TextParameterConverter),
				new PropertyMetadata((uint) 0));

		public uint MaxTextLength
		{
			get => (uint) GetValue(MaxTextLengthProperty);
			set => SetValue(MaxTextLengthProperty, value);
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				// A non-null value that is not a string becomes null here and is returned as null.
				var stringValue = value as string;
				if (stringValue != null && MaxTextLength > 0 && stringValue.Length > MaxTextLength)
				{
					// Example: with MaxTextLength 5, "abcdefg" becomes "abcde".
					stringValue = stringValue.Substring(0, (int) MaxTextLength);
				}

				return stringValue;
			}
			return value;
		}
	}
}
