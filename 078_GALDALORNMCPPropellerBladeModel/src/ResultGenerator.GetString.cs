using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public partial class ResultGenerator
    {
        /// <summary>
        /// One input row: the property's display name, its symbol, the value (a quantity in the
        /// display unit, an enum by its display name, a number in the given format) and the unit.
        /// </summary>
        private Paragraph[] GetString<T>(Expression<Func<T>> property, T value, string format = null)
        {
            var info = property.GetPropertyInfo();
            string text, unit = string.Empty;
            var quantity = value as Quantity;
            if (quantity != null)
            {
                double amount = _context != null ? _context.GetDisplayUnitAmount2(quantity) : quantity.Amount;
                text = amount.ToString(format);
                unit = _context != null ? _context.GetUnitName(quantity.GetType()) : quantity.GetDisplayUnitName();
            }
            else if (value is Enum)
            {
                text = typeof(T).GetEnumDescription(value).DisplayName;
            }
            else if (value is IFormattable)
            {
                text = ((IFormattable)value).ToString(format, null);
            }
            else
            {
                text = value == null ? "-" : value.ToString();
            }

            return new[] { new Paragraph(new Run(info.GetDescriptionName())), Symbol(info.GetSymbolName()), new Paragraph(new Run(text)), new Paragraph(new Run(unit)) };
        }

        /// <summary>
        /// A symbol written as "H&lt;sub&gt;0.7&lt;/sub&gt;" becomes H with subscript 0.7.
        /// </summary>
        private static Paragraph Symbol(string symbol)
        {
            var match = Regex.Match(symbol ?? string.Empty, "^(.*)<sub>(.*)</sub>(.*)$");
            return match.Success
                ? FlowDocumentReport.AddTypographySymbol(match.Groups[1].Value, match.Groups[2].Value, FontVariants.Subscript, match.Groups[3].Value)
                : new Paragraph(new Run(symbol ?? string.Empty));
        }

        private static bool ContainNanInfinity(double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value);
        }

        private static Paragraph TypographySymbol(KeyValuePair<string, string> error)
        {
            return new Paragraph(new Run(error.Value));
        }

        /// <summary>
        /// Lists the warnings under each other: paragraphs as they are, model warnings (name and
        /// text pairs) by their text.
        /// </summary>
        private static void GenerateWarningList(FlowDocument doc, IEnumerable<object> warnings, string prefix)
        {
            foreach (var warning in warnings)
            {
                var paragraph = warning as Paragraph;
                if (paragraph != null)
                {
                    doc.Blocks.Add(paragraph);
                }
                else
                {
                    FlowDocumentReport.WriteText(doc, prefix + (warning is KeyValuePair<string, string> ? ((KeyValuePair<string, string>)warning).Value : warning.ToString()), noLineAfter: true);
                }
            }
        }

        /// <summary>
        /// Draws the S-N chart of a critical section into the document as a picture.
        /// </summary>
        private static void ExportIceChartResult(FlowDocument doc, ChartDataItem chart)
        {
            if (chart == null)
            {
                return;
            }

            var field = new ChartField();
            field.LoadDataInternal(chart);
            var stream = new MemoryStream();
            field.Export(stream);
            FlowDocumentReport.AddPicture(doc, stream);
        }
    }
}
