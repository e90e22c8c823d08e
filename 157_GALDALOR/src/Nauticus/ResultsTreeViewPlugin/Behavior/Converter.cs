/*
 * Converts bound values for WPF bindings into grid column widths, display strings and rounded
 * numbers. Each converter stands alone and keeps no state. Only the rounding converter can turn a
 * value back; the others return null from ConvertBack, so they suit one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Behavior
{
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed as a double, so any other type throws InvalidCastException.
            return new DataGridLength((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class YesNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs a string or null. Only the exact text "No!" is changed; every other
            // value is returned as it is.
            if ((string) value == "No!")
            {
                return "No";
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class FormattedTwoValuesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TwoValues values = (TwoValues)value;
            string format = (string)parameter;
            // Both items use the same format and are joined by a newline, so they show on two
            // lines.
            return values.Item1.ToString(format) + "\n" + values.Item2.ToString(format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class FormattedDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = (double)value;
            string format = (string)parameter;
            // The culture argument is not used, so the format follows the thread's current
            // culture.
            return v.ToString(format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// "Converts" value by rounding it off to the specified number of decimals.
    /// The number of decimals is 2 by default, but can be specified through an parameter.
    /// </summary>
    public class AwayFromZeroRoundingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            double? number;
            if (value is double)
            {
                number = (double)value;
            }
            else
            {
                // Values that are not doubles, such as strings, are passed through without
                // rounding.
                return value;
            }

            var decimals = 2;
            // Only a boxed int counts, so a string parameter such as "3" keeps the default of 2. A
            // negative count is made positive, so -1 rounds to 1 decimal.
            if (parameter is int)
            {
                var param = (int)parameter;
                decimals = Math.Abs(param);
            }
            // Midpoints round away from zero: with 0 decimals, 2.5 gives 3 where banker's rounding
            // would give 2.
            return Math.Round(number.Value, decimals, MidpointRounding.AwayFromZero);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            double result;
            // Parsing uses the binding's culture. Text that cannot be parsed is returned unchanged
            // and is not turned into 0.
            if (Double.TryParse(value.ToString(), System.Globalization.NumberStyles.Any, culture, out result))
            {
                return result;
            }
            else
            {
                return value;
            }
        }
    }
}
