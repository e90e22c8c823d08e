namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using QuantityTypes;

    /// <summary>
    /// The table tree value converter.
    /// </summary>
    public class TableViewValueConverter : System.Windows.Data.IValueConverter
    {
        #region Properties

        /// <summary>
        /// Gets or sets the number formatter.
        /// </summary>
        /// <value>
        /// The number formatter.
        /// </value>
        public DoubleFormatter NumberFormatter { get; set; }
        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a table column as parameter the value is passed through unchanged.
            var tableColumn = parameter as ITableColumn;
            if (tableColumn == null)
            {
                return value;
            }

            var withUnit = true;
            var table = tableColumn.ParentTable;
            if (table != null)
            {
                // Units are left out of each cell when the table shows them elsewhere, such as in
                // the header.
                withUnit = !table.ShowUnit;
            }

            var quant = value as IQuantity;

            if (quant != null)
            {
                // A column's chosen unit takes precedence: the value is converted to it, and the
                // column's unit text is added unless units are hidden.
                if (tableColumn.SelectedUnit != null)
                {
                    var convertedValue = quant.ConvertTo(tableColumn.SelectedUnit);

                    var numValue = this.Format(culture, convertedValue, tableColumn.Format, this.NumberFormatter);

                    var unit = tableColumn.Unit;
                    if (!withUnit)
                    {
                        unit = string.Empty;
                    }

                    if (!string.IsNullOrWhiteSpace(unit))
                    {
                        numValue = numValue + " " + unit;
                    }

                    return numValue;
                }

                // With a format but no chosen unit, the default display unit for the quantity type
                // is used; if there is none the raw value is returned. The unit name is always
                // added here, even when the table hides units.
                if (!string.IsNullOrWhiteSpace(tableColumn.Format))
                {
                    string unitName;
                    IQuantity displayUnit;
                    if (!UnitProvider.Default.TryGetDisplayUnit(quant.GetType(), out displayUnit, out unitName))
                    {
                        return value;
                    }

                    var numValue = this.Format(culture, quant.ConvertTo(displayUnit), tableColumn.Format, this.NumberFormatter);

                    return numValue + " " + unitName;
                }

                // With neither unit nor format, the shared helper formats the value; if it gives
                // null the raw value is returned.
                var formatted = FormatHelper.Format(this.NumberFormatter, culture, UnitProvider.Default, (IQuantity)value);
                return formatted ?? value;
            }

            // Plain int and double values are formatted as numbers without a unit; other types
            // pass through unchanged.
            if (value is int || value is double)
            {
                return this.Format(culture, System.Convert.ToDouble(value), tableColumn.Format, this.NumberFormatter);
            }
            
            return value;
        }

        private string Format(CultureInfo culture, double d, string format, DoubleFormatter formatter)
        {
            var numValue = string.Empty;
            // NaN and infinities are written through the culture before any format, so a custom
            // format string never applies to them.
            if (double.IsNaN(d))
            {
                return double.NaN.ToString(culture);
            }

            if (double.IsPositiveInfinity(d))
            {
                return double.PositiveInfinity.ToString(culture);
            }

            if (double.IsNegativeInfinity(d))
            {
                return double.NegativeInfinity.ToString(culture);
            }

            if (!string.IsNullOrWhiteSpace(format))
            {
                // The column format is wrapped as a composite format item; for example "F2"
                // becomes "{0:F2}" and 1.234 gives "1.23".
                var sb = new StringBuilder("{0:");
                sb.Append(format);
                sb.Append("}");
                numValue = string.Format(culture, sb.ToString(), d);
            }
            else if (formatter != null)
            {
                // The formatter is used only when the column has no format of its own.
                numValue = this.NumberFormatter.Format(culture, d);
            }
            else
            {
                numValue = d.ToString(culture);
            }

            return numValue;
        }

        /// <summary>
        /// Converts the value back.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(
            object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
