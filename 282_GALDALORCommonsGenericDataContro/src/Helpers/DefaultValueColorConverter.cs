/*
 * Highlights a bound field whose current value matches the default its model reports for a binding
 * path. Convert reads the model from values[0], the current value from values[1] and the path from
 * the converter parameter, then asks the model for the default text. It turns the current value
 * into invariant-culture text and compares the two as numbers when both parse, or as ordinal
 * strings otherwise. Missing input or a mismatch gives a transparent brush, and only a match gives
 * the theme brush.
 */
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Converts a current field value and binding path into a highlight brush when they equal the model-provided default.
    /// </summary>
    public class DefaultValueColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the model and the current value are needed, so fewer than two bound values
            // means no highlight.
            if (values == null || values.Length < 2)
            {
                return Brushes.Transparent;
            }

            string bindingPath = parameter as string;
            if (string.IsNullOrEmpty(bindingPath))
            {
                return Brushes.Transparent;
            }

            var model = values[0] as GenericDataBaseModel.GenericDataBaseModel;
            if (model == null)
            {
                return Brushes.Transparent;
            }

            string defaultValue = model.GetDefaultValue(bindingPath);
            // A null default means the model has none for this path, so nothing can match.
            if (defaultValue == null)
            {
                return Brushes.Transparent;
            }

            string currentValue = ValueToString(values[1]);
            if (ValuesEqual(currentValue, defaultValue))
            {
                return GetDefaultBrush();
            }

            return Brushes.Transparent;
        }

        private Brush GetDefaultBrush()
        {
            // Prefer ActiproSoftware theme resource; fall back to a transparent brush if not available.
            var brush = (Application.Current?.TryFindResource(ActiproSoftware.Windows.Themes.AssetResourceKeys.PrimaryAccentBackgroundLowestBrushKey) as Brush);
            if (brush != null) return brush;
            return Brushes.Transparent;
        }

        private static bool ValuesEqual(string currentValue, string defaultValue)
        {
            double currentNumber;
            double defaultNumber;
            // NumberStyles.Any also accepts thousands separators and exponents, so "1,000" and
            // 1000.0 compare equal. A null current value fails parsing and then fails the ordinal
            // check.
            if (double.TryParse(currentValue, NumberStyles.Any, CultureInfo.InvariantCulture, out currentNumber) &&
                double.TryParse(defaultValue, NumberStyles.Any, CultureInfo.InvariantCulture, out defaultNumber))
            {
                return currentNumber.Equals(defaultNumber);
            }

            return string.Equals(currentValue, defaultValue, StringComparison.Ordinal);
        }

        private static string ValueToString(object value)
        {
            if (value == null)
                return null;

            // Invariant formatting keeps this text comparable with the invariant parsing in
            // ValuesEqual, whatever the UI culture is.
            var formattable = value as IFormattable;
            if (formattable != null)
                return formattable.ToString(null, CultureInfo.InvariantCulture);

            return value.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
