using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
	/// <summary>
	/// This class is used to bind RadioButtons to some enum values. Enables handling of flest enums.
	/// <example>
	/// <TextBlock Text="horizontal location"/>
	/// <StackPanel>
	///    <RadioButton GroupName="Horizontal" Content="Yes" 
	///                 IsChecked="{Binding Path=Position, Converter={StaticResource bitFlagEnumConverter}, ConverterParameter={x:Static GA:GirderPos.Horizontal}}"/>
	///    <RadioButton GroupName="Horizontal" Content="No"  
	///                 IsChecked="{Binding Path=Position, Converter={StaticResource bitFlagEnumConverter}, ConverterParameter={x:Static GA:GirderPos.Vertical}}"/>
	/// </StackPanel>
	/// </example>
	/// </summary>
	public class EnumToBooleanConverter:IValueConverter {
		/// Check HasFlag(...)
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// HasFlag throws if value and parameter are different enum types. A zero-valued
			// parameter always matches.
			return ((Enum)value).HasFlag((Enum)parameter);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Unchecking does nothing, so only the newly checked button writes. The parameter then
			// replaces the whole value, clearing any other flags.
			if ( !value.Equals(true) )
				return System.Windows.Data.Binding.DoNothing;
			else
				return parameter;
		}
	}
}
