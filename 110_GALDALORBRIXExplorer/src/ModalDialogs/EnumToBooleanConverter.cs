using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.BRIX.Explorer.ModalDialogs {
	/// <summary>
	/// Binds RadioButtons to enum values: checked when the value has the parameter's flag.
	/// </summary>
	public class EnumToBooleanConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return ((Enum)value).HasFlag((Enum)parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return value.Equals(true) ? parameter : Binding.DoNothing;
		}
	}
}
