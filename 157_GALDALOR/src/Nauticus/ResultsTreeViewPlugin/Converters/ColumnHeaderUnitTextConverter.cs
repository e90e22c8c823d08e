/*
 * Splits a bracketed unit out of a header TextBlock. The text from the first '[' to the first ']'
 * is cut from Text and added back on a new line as a Run at two thirds of the block's font size,
 * and the same TextBlock is returned. For example, "Stress [MPa]" at size 12 becomes "Stress "
 * followed by a line "[MPa]" at size 8.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Converters
{
    using System;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;

    /// <summary>
    /// Moves a bracketed unit in a column header onto its own line in a smaller font.
    /// </summary>
    public class ColumnHeaderUnitTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is TextBlock textBlock && textBlock.Text.Contains("[") && textBlock.Text.Contains("]"))
            {
                var startIndex = textBlock.Text.IndexOf("[");
                var endIndex = textBlock.Text.IndexOf("]");

                // When the first ']' comes before the first '[', as in "a]b[", the header is left
                // untouched.
                if (endIndex > startIndex)
                {
                    var unitText = textBlock.Text.Substring(startIndex, endIndex - startIndex + 1);

                    textBlock.Text = textBlock.Text.Remove(startIndex, endIndex - startIndex + 1);

                    var run = new Run("\n" + unitText) { FontSize = textBlock.FontSize * 2.0 / 3.0 };

                    textBlock.Inlines.Add(run);
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion works one way only, so binding back always throws.
            throw new NotImplementedException("Converting back not allowed for " + GetType());
        }
    }
}
