namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using GALDALOR.Brix.Units;

    /// <summary>
    /// Formats quantities in display units for bindings and parses edited text back into numbers or
    /// quantities.
    /// </summary>
    public class QuantityConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance that shows the bare value with no extra formatting.
        /// </summary>
        public static readonly QuantityConverter Instance = new QuantityConverter("{0}");

        private readonly string _displayFormat = "{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityConverter"/> class.
        /// </summary>
        /// <param name="displayFormat">The display format</param>
        public QuantityConverter(string displayFormat)
        {
            this._displayFormat = displayFormat;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var q = value as Quantity;
            if (q != null)
            {
                // When a CalculationContext is passed as the binding parameter, the amount is
                // shown in that context's display units; otherwise the quantity's own display unit
                // is used.
                var context = parameter as CalculationContext;
                if (context != null)
                {
                    return string.Format(culture, this._displayFormat, context.GetDisplayUnitAmount2(q));
                }

                return string.Format(culture, this._displayFormat, q.GetDisplayUnitAmount());
            }

            if (value is double)
            {
                // Note: do not show NaN value
                double d = (double)value;
                // NaN is shown as 0, so an undefined result appears as zero.
                d = double.IsNaN((double)value) ? 0 : d;
                return string.Format(culture, this._displayFormat, d);
            }

            // Values that are neither quantities nor doubles pass through unchanged.
            return value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only numeric or quantity targets are parsed; for any other target type the method
            // returns null.
            if (targetType.IsNumberOrQuantity())
            {
                return UnitHelper.TryParseNumber(value, targetType, parameter as CalculationContext);
            }

            return null;
        }
    }
}
