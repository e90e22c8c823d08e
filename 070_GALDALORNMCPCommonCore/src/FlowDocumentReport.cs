using System.Collections.Generic;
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
        /// <summary>
        /// Adds a paragraph of the text; noLineAfter drops the space below it, so the next block
        /// follows directly.
        /// </summary>
        public static Paragraph WriteText(this FlowDocument doc, string text, bool bold = false, bool italic = false, bool noLineAfter = false, bool isMainTitle = false)
        {
            var p = new Paragraph(new Run(text));
            if (isMainTitle) p.FontSize = 16;
            if (bold || isMainTitle) p.FontWeight = FontWeights.Bold;
            if (italic) p.FontStyle = FontStyles.Italic;
            if (noLineAfter) p.Margin = new Thickness(p.Margin.Left, p.Margin.Top, p.Margin.Right, 0);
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
        /// Text with a subscript (or other variant) symbol, then text in the middle, a second symbol
        /// and text after it, as the parts of the params form.
        /// </summary>
        public static Paragraph AddTypographySymbol(string text, string symbol, FontVariants typographySymbolSubscript, string typilogrhySymbolMid = "",
            string symbol2 = "", FontVariants typographySymbolSubscript2 = FontVariants.Normal, string textAfter = "")
        {
            return AddTypographySymbol(new object[] { text, symbol, typographySymbolSubscript, typilogrhySymbolMid, symbol2, typographySymbolSubscript2, textAfter });
        }

        /// <summary>
        /// A check mark (green) for a criterion that is met, a cross (red) otherwise. The checked
        /// value and its limit go into the tooltip; a value that is not a number (no result) gives
        /// a dash instead of a mark.
        /// </summary>
        public static InlineUIContainer AddCriterionSymbol(bool ok, double value, double limit, bool bold = false)
        {
            var text = new TextBlock { Text = ok ? "\u2714" : "\u2718", Foreground = ok ? Brushes.Green : Brushes.Red };
            if (bold) text.FontWeight = FontWeights.Bold;
            if (double.IsNaN(value)) text.Text = "-";
            else if (value != 0 || limit != 0) text.ToolTip = value + " / " + limit;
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
        /// Adds the picture in the file (a chart exported to a file) as a block at its own size.
        /// </summary>
        public static BlockUIContainer AddPicture(FlowDocument doc, string pictureFile)
        {
            using (var picture = File.OpenRead(pictureFile))
                return AddPicture(doc, picture);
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
        public static Paragraph WriteText(FlowDocument doc, string text, double fontSize, bool bold = false)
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

        /// <summary>
        /// Adds a row of the first columns - 1 cells and the last cell (the unit), leaving out the
        /// section cells a calculation with fewer sections does not use.
        /// </summary>
        public static TableRow AddTableRow(Table table, Paragraph[] cells, int columns)
        {
            if (columns <= 0 || columns >= cells.Length)
                return AddTableRow(table, cells);
            var shown = new Paragraph[columns];
            System.Array.Copy(cells, shown, columns - 1);
            shown[columns - 1] = cells[cells.Length - 1];
            return AddTableRow(table, shown);
        }

        public static TableRow AddTableRow(Table table, Paragraph c0, Paragraph c1, Paragraph c2, Paragraph c3, Paragraph c4, Paragraph c5, int columns)
        {
            return AddTableRow(table, new[] { c0, c1, c2, c3, c4, c5 }, columns);
        }

        /// <summary>
        /// Adds a row of the texts (limited to the columns as above) and puts each symbol into the
        /// column its index names, aligned as given.
        /// </summary>
        public static TableRow AddTableRow(Table table, string[] texts, int columns, List<InlineUIContainer> symbols, List<int> columnIndex, double fontSize, bool bold, TextAlignment alignment)
        {
            return AddSymbols(AddTableRow(table, System.Array.ConvertAll(texts, t => new Paragraph(new Run(t))), columns), symbols, columnIndex, fontSize, bold, alignment);
        }

        public static TableRow AddTableRow(Table table, Paragraph[] cells, int columns, List<InlineUIContainer> symbols, List<int> columnIndex, double fontSize, bool bold, TextAlignment alignment)
        {
            return AddSymbols(AddTableRow(table, cells, columns), symbols, columnIndex, fontSize, bold, alignment);
        }

        public static TableRow AddTableRow(Table table, string[] texts, List<InlineUIContainer> symbols, List<int> columnIndex, double fontSize, bool bold, TextAlignment alignment)
        {
            return AddTableRow(table, texts, 0, symbols, columnIndex, fontSize, bold, alignment);
        }

        /// <summary>
        /// Adds a row of the first text and then one cell per symbol, each spanning the number of
        /// columns given for it.
        /// </summary>
        public static TableRow AddTableRow(Table table, string[] texts, List<InlineUIContainer> symbols, List<int> columnSpans)
        {
            var row = AddTableRow(table, new Paragraph(new Run(texts.Length > 0 ? texts[0] : string.Empty)));
            for (int i = 0; i < symbols.Count; i++)
                row.Cells.Add(new TableCell(new Paragraph(symbols[i])) { ColumnSpan = i < columnSpans.Count ? columnSpans[i] : 1 });
            return row;
        }

        public static TableRow AddTableRow(Table table, Paragraph[] cells, List<InlineUIContainer> symbols, List<int> columnIndex, TextAlignment alignment)
        {
            var row = AddTableRow(table, cells);
            return AddSymbols(row, symbols, columnIndex, row.FontSize, false, alignment);
        }

        private static TableRow AddSymbols(TableRow row, List<InlineUIContainer> symbols, List<int> columnIndex, double fontSize, bool bold, TextAlignment alignment)
        {
            row.FontSize = fontSize;
            if (bold) row.FontWeight = FontWeights.Bold;
            for (int i = 0; symbols != null && i < symbols.Count; i++)
            {
                int column = columnIndex != null && i < columnIndex.Count ? columnIndex[i] : i;
                while (row.Cells.Count <= column)
                    row.Cells.Add(new TableCell(new Paragraph()));
                var p = (Paragraph)row.Cells[column].Blocks.FirstBlock;
                p.Inlines.Add(symbols[i]);
                p.TextAlignment = alignment;
            }
            return row;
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
