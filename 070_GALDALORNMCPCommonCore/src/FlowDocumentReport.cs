using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Writes report text, symbols and table rows into a WPF FlowDocument.
    /// </summary>
    public static class FlowDocumentReport
    {
        public static Paragraph WriteText(this FlowDocument doc, string text, bool bold = false, bool italic = false)
        {
            var p = new Paragraph(new Run(text));
            if (bold) p.FontWeight = FontWeights.Bold;
            if (italic) p.FontStyle = FontStyles.Italic;
            doc.Blocks.Add(p);
            return p;
        }

        /// <summary>
        /// Adds a ready paragraph (text with typography symbols) to the document, bold or italic where asked.
        /// </summary>
        public static Paragraph WriteText(FlowDocument doc, Paragraph p, bool bold = false, bool italic = false)
        {
            if (bold) p.FontWeight = FontWeights.Bold;
            if (italic) p.FontStyle = FontStyles.Italic;
            doc.Blocks.Add(p);
            return p;
        }

        public static Paragraph WriteDecorationText(FlowDocument doc, string text, bool bold, bool italic, TextDecorationCollection decorations)
        {
            var p = WriteText(doc, text, bold, italic);
            p.TextDecorations = decorations;
            return p;
        }

        public static void AppendLine(this FlowDocument doc)
        {
            doc.Blocks.Add(new Paragraph());
        }

        /// <summary>
        /// A paragraph of text parts, each followed by its typography variant (subscript, superscript)
        /// where one is given: "σ", "y", Subscript, ":" gives σ with subscript y followed by ":".
        /// </summary>
        public static Paragraph AddTypographySymbol(params object[] parts)
        {
            var p = new Paragraph();
            for (int i = 0; i < parts.Length; i++)
            {
                var run = new Run(parts[i] as string);
                if (i + 1 < parts.Length && parts[i + 1] is FontVariants variant)
                {
                    run.Typography.Variants = variant;
                    i++;
                }
                p.Inlines.Add(run);
            }
            return p;
        }

        /// <summary>
        /// A check mark (green) for a criterion that is met, a cross (red) otherwise.
        /// </summary>
        public static InlineUIContainer AddCriterionSymbol(bool ok, double width, double height, bool bold = false)
        {
            var text = new TextBlock { Text = ok ? "\u2714" : "\u2718", Foreground = ok ? Brushes.Green : Brushes.Red };
            if (bold) text.FontWeight = FontWeights.Bold;
            if (width > 0) text.FontSize = width;
            return new InlineUIContainer(text);
        }

        public static InlineUIContainer AddCriterionSymbol(bool ok)
        {
            return AddCriterionSymbol(ok, 0, 0, false);
        }

        /// <summary>
        /// A warning mark (orange "!") for a result whose simple and FEM values disagree.
        /// </summary>
        public static InlineUIContainer AddExclamationMark()
        {
            return new InlineUIContainer(new TextBlock { Text = "!", Foreground = Brushes.Orange, FontWeight = FontWeights.Bold });
        }

        /// <summary>
        /// Adds the picture in the stream (a chart export) as a block at its own size.
        /// </summary>
        public static BlockUIContainer AddPicture(FlowDocument doc, Stream picture)
        {
            picture.Position = 0;
            var image = new Image { Source = BitmapFrame.Create(picture, BitmapCreateOptions.None, BitmapCacheOption.OnLoad), Stretch = Stretch.Uniform };
            var block = new BlockUIContainer(image);
            doc.Blocks.Add(block);
            return block;
        }

        /// <summary>
        /// Adds the picture in the stream as a block shown in the given width and height.
        /// </summary>
        public static BlockUIContainer AddPicture(FlowDocument doc, Stream picture, double width, double height)
        {
            var block = AddPicture(doc, picture);
            var image = (Image)block.Child;
            image.Width = width;
            image.Height = height;
            return block;
        }

        public static TableRow AddTableRow(Table table, params string[] texts)
        {
            return AddTableRow(table, System.Array.ConvertAll(texts, t => new Paragraph(new Run(t))));
        }

        public static TableRow AddTableRow(Table table, string[] texts, double fontSize, bool bold)
        {
            return AddTableRow(table, System.Array.ConvertAll(texts, t => new Paragraph(new Run(t))), fontSize, bold, false);
        }

        public static TableRow AddTableRow(Table table, Paragraph[] cells, double fontSize, bool bold)
        {
            return AddTableRow(table, cells, fontSize, bold, false);
        }

        /// <summary>
        /// Adds a row of cells aligned as named ("Left", "Right", "Center") and the criterion symbol
        /// in one more cell after them.
        /// </summary>
        public static TableRow AddTableRow(Table table, Paragraph[] cells, string[] alignments, Inline symbol)
        {
            for (int i = 0; i < cells.Length && i < alignments.Length; i++)
                cells[i].TextAlignment = (TextAlignment)System.Enum.Parse(typeof(TextAlignment), alignments[i]);
            var row = AddTableRow(table, cells);
            row.Cells.Add(new TableCell(new Paragraph(symbol)));
            return row;
        }

        public static TableRow AddTableRow(Table table, Paragraph[] cells, double fontSize, bool bold, bool italic)
        {
            var row = AddTableRow(table, cells);
            row.FontSize = fontSize;
            if (bold) row.FontWeight = FontWeights.Bold;
            if (italic) row.FontStyle = FontStyles.Italic;
            return row;
        }

        /// <summary>
        /// Adds a row of texts and puts the symbol into the given column, aligned as given.
        /// </summary>
        public static TableRow AddTableRow(Table table, string[] texts, Inline symbol, double fontSize, bool bold, int column, TextAlignment alignment)
        {
            var row = AddTableRow(table, texts, fontSize, bold);
            var p = (Paragraph)row.Cells[column].Blocks.FirstBlock;
            p.Inlines.Add(symbol);
            p.TextAlignment = alignment;
            return row;
        }

        /// <summary>
        /// A paragraph in the given font size, bold where asked.
        /// </summary>
        public static Paragraph WriteText(FlowDocument doc, string text, double fontSize, bool bold)
        {
            var p = WriteText(doc, text, bold);
            p.FontSize = fontSize;
            return p;
        }

        /// <summary>
        /// Adds a row of texts and the criterion symbol in one more cell after them.
        /// </summary>
        public static TableRow AddTableRow(Table table, string[] texts, Inline symbol)
        {
            var row = AddTableRow(table, texts);
            row.Cells.Add(new TableCell(new Paragraph(symbol)));
            return row;
        }

        /// <summary>
        /// Adds a row of texts aligned as named ("Left", "Right", "Center", "Justify").
        /// </summary>
        public static TableRow AddTableRow(Table table, string[] texts, string[] alignments)
        {
            var cells = System.Array.ConvertAll(texts, t => new Paragraph(new Run(t)));
            for (int i = 0; i < cells.Length && i < alignments.Length; i++)
                cells[i].TextAlignment = (TextAlignment)System.Enum.Parse(typeof(TextAlignment), alignments[i]);
            return AddTableRow(table, cells);
        }

        /// <summary>
        /// Adds a row of cells and the criterion symbol in one more cell after them, aligned as given.
        /// </summary>
        public static TableRow AddTableRow(Table table, Paragraph[] cells, Inline symbol, TextAlignment alignment)
        {
            var row = AddTableRow(table, cells);
            row.Cells.Add(new TableCell(new Paragraph(symbol) { TextAlignment = alignment }));
            return row;
        }

        /// <summary>
        /// Adds a row led by the symbol in its own cell, then the cells aligned as given, in the font size and style given.
        /// </summary>
        public static TableRow AddTableRow(Table table, Inline symbol, Paragraph[] cells, TextAlignment alignment, double fontSize, bool bold, bool italic)
        {
            foreach (var cell in cells)
                cell.TextAlignment = alignment;
            var all = new Paragraph[cells.Length + 1];
            all[0] = new Paragraph(symbol);
            cells.CopyTo(all, 1);
            return AddTableRow(table, all, fontSize, bold, italic);
        }

        public static TableRow AddTableRow(this Table table, params Paragraph[] cells)
        {
            if (table.RowGroups.Count == 0)
                table.RowGroups.Add(new TableRowGroup());
            var row = new TableRow();
            foreach (var cell in cells)
                row.Cells.Add(new TableCell(cell));
            table.RowGroups[table.RowGroups.Count - 1].Rows.Add(row);
            return row;
        }
    }
}
