/*
 * Turns a unit text, or the unit text in a GlobalParameterEditor's state, into a sequence of WPF
 * inlines that show it in square brackets. For a fixed set of unit strings with a power such as
 * "^2", the exponent goes into its own Run, raised as superscript at a smaller font size. Any
 * other text is bracketed as it stands. Only one-way use is supported, because converting back
 * throws.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    /// <summary>
    /// Translates the "DisplayedUnitText" into the form of "[unit]" and shows powers like "m^2" as "m" with a superscript "2"
    /// </summary>
    public class GlobalParameterEditorTranslationConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepting the editor itself lets a binding pass the whole control; its
            // State.DisplayedUnitText is then read and handled like a plain string value.
            if (value is GlobalParameterEditor globalParameterEditor)
            {
                value = globalParameterEditor.State.DisplayedUnitText;
            }

            // Null becomes an empty string, so it reaches the "" case and yields one empty Run
            // rather than "[]".
            var valueString = value?.ToString() ?? String.Empty;
            // The superscript font size comes from the converter parameter only when it is a boxed
            // int; anything else, including a string or no parameter, falls back to 9.
            var superScriptFontSize = parameter as Nullable<int> ?? 9;

            // Matching is exact and case-sensitive, so "M^2" or "m^2 " reach the default case and
            // show as "[M^2]" with the caret kept.
            switch (valueString)
            {
                case "":
                    return Compose(new Run(""));
                case "m^2":
                    // Example: "m^2" gives the Runs "[m", a superscript "2" and "]", which render
                    // together as [m²].
                    return Compose(new Run("[m"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "ft^2":
                    return Compose(new Run("[ft"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "mi^2":
                    return Compose(new Run("[mi"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "km^2":
                    return Compose(new Run("[km"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));


                case "m^3":
                    return Compose(new Run("[m"), new Run("3") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "ft^3":
                    return Compose(new Run("[ft"), new Run("3") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "cm^3":
                    return Compose(new Run("[cm"), new Run("3") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));

                case "m^4":
                    return Compose(new Run("[m"), new Run("4") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "cm^4":
                    return Compose(new Run("[cm"), new Run("4") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));


                case "kg/m^3":
                    return Compose(new Run(@"[kg/m"), new Run("3") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "t/m^3":
                    return Compose(new Run(@"[t/m"), new Run("3") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));


                case "N/mm^2":
                    return Compose(new Run("[N/mm"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));
                case "kN/m^2":
                    return Compose(new Run("[kN/m"), new Run("2") { FontSize = superScriptFontSize, BaselineAlignment = BaselineAlignment.Superscript }, new Run("]"));

                default:
                    // Example: "kN" becomes the single Run "[kN]".
                    return Compose(new Run($"[{valueString}]"));
            }
        }

        /// <summary>
        /// The params array itself is returned as the inline sequence, and new Run objects are
        /// built on every Convert call.
        /// </summary>
        private IEnumerable<Inline> Compose(params Inline[] inlines) => inlines;

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding that writes a value back ends here with this exception.
            throw new NotSupportedException("This converter is supposed to only display Unit text, One way conversion.");
        }
    }
}
