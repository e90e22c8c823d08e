/*
 * Moves a bracketed unit in a column-header TextBlock onto a second, smaller line below the header
 * text. Convert changes the TextBlock it receives and returns that same object, so the binding
 * gets back the reference it passed in. ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Converters
{

    public class ColumnHeaderImportUnitTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textBlock = value as TextBlock;
            if (textBlock != null && textBlock.Text.Contains("[") && textBlock.Text.Contains("]"))
            {
                string unitText;
                var startPos = textBlock.Text.IndexOf("[");
                var endPos = textBlock.Text.IndexOf("]");
                // Only the first '[' and the first ']' are used. For example, "Stress [MPa]"
                // becomes Text "Stress " followed by an inline "\n[MPa]". If the first ']' comes
                // before the first '[', the header is left as it is.
                if (endPos > startPos)
                {
                    unitText = textBlock.Text.Substring(startPos, endPos - startPos + 1);
                    textBlock.Text = textBlock.Text.Remove(startPos, endPos - startPos + 1);
                    var run = new Run("\n" + unitText);
                    // The unit is drawn at two thirds of the header's font size, so 12 becomes 8.
                    run.FontSize = textBlock.FontSize * 2 / 3.0;
                    textBlock.Inlines.Add(run);
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Converting back not allowed for " + GetType());
        }
    }
}
