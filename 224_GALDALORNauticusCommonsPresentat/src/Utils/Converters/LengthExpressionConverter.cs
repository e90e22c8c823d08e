/*
 * Converts length expressions between stored text and displayed text. Convert parses the value as
 * a Length through UnitProvider.Default and formats it in DisplayUnit: "mm" and "m" have their own
 * number formats, and any other unit goes through Length's own formatting. ConvertBack returns a
 * number in the display unit for double and double? targets. For other targets, it appends the
 * unit to some offset expressions and rewrites plain numbers as "number unit". The class derives
 * from FrameworkElement so that DisplayUnit and StringFormat can be set by binding.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using GALDALOR.Nauticus.Commons.PresentationCore.Annotations;
    using QuantityTypes;

    public class LengthExpressionConverter : FrameworkElement, IValueConverter
    {
        /// <summary>
        /// The empty default matches neither the "mm" nor the "m" branch, so the generic formatting
        /// path is used.
        /// </summary>
        public static readonly DependencyProperty DisplayUnitProperty = DependencyProperty.Register(
            "DisplayUnit", typeof(string), typeof(LengthExpressionConverter), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(
            "StringFormat", typeof(string), typeof(LengthExpressionConverter), new PropertyMetadata(string.Empty));

        public string DisplayUnit
        {
            get => (string)GetValue(DisplayUnitProperty);
            set => SetValue(DisplayUnitProperty, value);
        }

        public string StringFormat
        {
            get => (string)GetValue(StringFormatProperty);
            set => SetValue(StringFormatProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null passes through unchanged.
                return value;
            }

            if (UnitProvider.Default.TryParse(typeof(Length), value.ToString(), culture, out var quantity))
            {
                if (DisplayUnit == "mm")
                {
                    var mm = (Length)quantity;
                    var mmValue = mm.ConvertTo(Length.Millimetre);
                    if (string.IsNullOrWhiteSpace(StringFormat))
                    {
                        // F0 rounds to whole millimetres, so 1.2346 m shows as "1235".
                        return mmValue.ToString("F0", culture);
                    }

                    return mmValue.ToString(StringFormat, culture);
                }

                if (DisplayUnit == "m")
                {
                    var m = (Length)quantity;
                    var mValue = m.ConvertTo(Length.Metre);
                    if (string.IsNullOrWhiteSpace(StringFormat))
                    {
                        // "0.###" keeps up to three decimals and drops trailing zeros, so 1500 mm
                        // shows as "1.5".
                        return mValue.ToString("0.###", culture);
                    }
                    return mValue.ToString(StringFormat, culture);
                }
                else
                {
                    // The unit wrapped in brackets is passed to Length.ToString as its format
                    // string.
                    var unit = "[" + DisplayUnit + "]";
                    return ((Length)quantity).ToString(unit, null);
                }
            }

            // Text that does not parse as a length is checked for NaN once the unit is stripped.
            // For example, "NaN mm" with DisplayUnit "mm" returns "NaN".
            if (value is string caseNaN && !string.IsNullOrEmpty(caseNaN))
            {
                var stripped = string.IsNullOrEmpty(DisplayUnit) ? caseNaN : caseNaN.Replace(DisplayUnit, string.Empty);
                if (double.TryParse(stripped, out var nan) && double.IsNaN(nan))
                {
                    return "NaN";
                }
            }

            // Any other text is returned as is, so an invalid entry stays visible.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For double targets, the result is in the display unit: "1.5 m" gives 1500 with "mm"
            // and 1.5 with "m". Other units return the quantity's own Value, and unparseable text
            // gives 0.0.
            if (targetType == typeof(double))
            {
                if (UnitProvider.Default.TryParse(typeof(Length), value.ToString(), culture, out var quantity))
                {
                    if (DisplayUnit == "mm")
                    {
                        var mm = (Length)quantity;
                        return mm.ConvertTo(Length.Millimetre);
                    }

                    if (DisplayUnit == "m")
                    {
                        var m = (Length)quantity;
                        return m.ConvertTo(Length.Metre);
                    }

                    return quantity.Value;
                }

                return 0.0;
            }
            else if (targetType == typeof(double?))
            {
                if (UnitProvider.Default.TryParse(typeof(Length), value.ToString(), culture, out var quantity))
                {
                    if (DisplayUnit == "mm")
                    {
                        var mm = (Length)quantity;
                        return mm.ConvertTo(Length.Millimetre);
                    }

                    if (DisplayUnit == "m")
                    {
                        var m = (Length)quantity;
                        return m.ConvertTo(Length.Metre);
                    }

                    return quantity.Value;
                }

                // Unlike the double branch, unparseable text becomes null here.
                return null;
            }

            if (value != null)
            {
                // Takes effect only for offset expressions. For example, "1500" is left alone by
                // AppendUnit, parses, and returns as "1500 mm".
                value = AppendUnit(value.ToString(), DisplayUnit);
                if (double.TryParse(value.ToString(), NumberStyles.Number, culture, out double valueAsDouble))
                {
                    if (!double.IsNaN(valueAsDouble))
                    {
                        return valueAsDouble.ToString(culture) + " " + DisplayUnit;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Leading signs are trimmed, then the rest is split on '-' and '+'. A two-part value gets
        /// the unit appended unless its first part is a plain number, is exactly "#", or its second
        /// part already ends in "m". For example, "#10+5" becomes "#10+5mm", while "10+5" stays
        /// unchanged.
        /// </summary>
        public static string AppendUnit(string value, string unit)
        {
            var splitChars = new[] { '-', '+' };
            var splitted = value.Trim().TrimStart(splitChars).Split(splitChars);
            if (splitted.Length == 2)
            {
                var bol = double.TryParse(splitted[0], out var noUsed);
                if ((!splitted[0].Contains("#") && bol) || splitted[0] == "#" || splitted[1].Trim().EndsWith("m"))
                {
                    return value;
                }

                value += unit;
                return value;
            }

            // A three-part value changes only when it starts with "#-" and its last part lacks
            // "m". For example, "#-3+5" becomes "#-3+5mm". Values with any other part count are
            // returned unchanged.
            if (splitted.Length == 3)
            {
                if (!value.StartsWith("#-") || splitted[2].Trim().EndsWith("m"))
                {
                    return value;
                }

                value += unit;
                return value;
            }

            return value;
        }
    }
}
