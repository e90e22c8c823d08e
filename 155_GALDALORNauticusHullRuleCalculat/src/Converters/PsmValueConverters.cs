using System;
using System.Globalization;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Converters
{
    /// <summary>The value converters of the PSM view's columns (CalcPSM).</summary>
    public static class PsmValueConverters
    {
        /// <summary>A number shown with four significant digits (very small or large ones in exponent form); typed text is read back.</summary>
        public static IValueConverter DoubleScientific { get; } = new NumberConverter("G4", false);

        /// <summary>A water ballast load case share (0..1) shown in percent, as the column header (0% 100%) says.</summary>
        public static IValueConverter CaseLoad { get; } = new NumberConverter("0%", true);

        /// <summary>A safety factor shown with two decimals.</summary>
        public static IValueConverter JointSafetyFactor { get; } = new NumberConverter("0.00", true);

        private class NumberConverter : IValueConverter
        {
            private readonly string _format;
            private readonly bool _readOnly;

            public NumberConverter(string format, bool readOnly)
            {
                _format = format;
                _readOnly = readOnly;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value is double d ? d.ToString(_format, CultureInfo.InvariantCulture) : "";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_readOnly)
                    return Binding.DoNothing;
                var text = value as string;
                if (string.IsNullOrWhiteSpace(text))
                    return DBNull.Value;
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : Binding.DoNothing;
            }
        }
    }
}
