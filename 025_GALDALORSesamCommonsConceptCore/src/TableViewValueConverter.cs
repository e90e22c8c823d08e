/*
 * Turns a table cell value into display text, using the column passed as the parameter to pick a
 * unit and a format. Quantities go to the column's selected unit, or to the unit provider's
 * display unit when the column has a format, or otherwise through FormatHelper. Ints and doubles
 * are formatted directly, and anything else passes through unchanged. The private Format method
 * handles NaN and infinities first, then uses the column format, the NumberFormatter, or plain
 * ToString, in that order.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using System;
using System.Globalization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class TableViewValueConverter
    {
        /// <summary>
        /// Used only when a column has no format string of its own; when null, numbers fall back to
        /// the culture's default text.
        /// </summary>
        public DoubleFormatter NumberFormatter
        {
            get;
            set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var column = parameter as ITableColumn;

            // Without a column there is no unit or format to apply, so the value is returned as it
            // came in.
            if (column == null)
            {
                return value;
            }

            bool showUnit = true;
            var table = column.ParentTable;
            if (table != null)
            {
                showUnit = !table.ShowUnit;
            }

            var quantity = value as IQuantity;

            if (quantity != null)
            {
                // A selected unit on the column wins: the quantity is converted to it before
                // formatting.
                if (column.SelectedUnit != null)
                {
                    var converted = quantity.ConvertTo(column.SelectedUnit);

                    var formatted = Format(culture, converted, column.Format, NumberFormatter);

                    var unit = column.Unit;
                    if (!showUnit)
                    {
                        unit = string.Empty;
                    }

                    // A blank unit adds nothing, so no trailing space follows the number.
                    if (!string.IsNullOrWhiteSpace(unit))
                    {
                        formatted = formatted + " " + unit;
                    }

                    return formatted;
                }
                else if (!string.IsNullOrWhiteSpace(column.Format))
                {
                    string text;
                    IQuantity displayUnit;

                    // Without a selected unit, the column format is applied after converting to
                    // the type's display unit, and the provider's text is appended as the unit; if
                    // no display unit is known, the raw value is returned.
                    if (UnitProvider.Default.TryGetDisplayUnit(quantity.GetType(), out displayUnit, out text))
                    {
                        var value1 = quantity.ConvertTo(displayUnit);

                        var formatted = Format(culture, value1, column.Format, NumberFormatter);

                        return formatted + " " + text;
                    }
                    else
                    {
                        return value;
                    }
                }
                else
                {
                    // With neither a selected unit nor a column format, FormatHelper does the
                    // work, and a null result falls back to the original value.
                    return FormatHelper.Format(NumberFormatter, culture, UnitProvider.Default, (IQuantity)value) ?? value;
                }
            }
            else if (value is int || value is double)
            {
                // Ints are widened to double so they share one path; for example, 3 with column
                // format F2 gives 3.00 under the invariant culture.
                return this.Format(culture, System.Convert.ToDouble(value), column.Format, NumberFormatter);
            }
            else
            {
                return value;
            }
        }

        private string Format(CultureInfo culture, double d, string format, DoubleFormatter formatter)
        {
            // Non-finite values are shown with the culture's own symbols, so no format string ever
            // sees them.
            if (double.IsNaN(d))
            {
                return double.NaN.ToString(culture);
            }
            else if (double.IsPositiveInfinity(d))
            {
                return double.PositiveInfinity.ToString(culture);
            }
            else if (double.IsNegativeInfinity(d))
            {
                return double.NegativeInfinity.ToString(culture);
            }

            string result;
            if (!string.IsNullOrWhiteSpace(format))
            {
                // The column format becomes a composite item, so F2 turns into {0:F2}; it must be
                // a valid .NET numeric format, or string.Format throws.
                var f = "{0:" + format + "}";

                result = string.Format(culture, f, d);
            }
            else if (formatter != null)
            {
                result = NumberFormatter.Format(culture, d);
            }
            else
            {
                result = d.ToString(culture);
            }

            return result;
        }
    }
}
