using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons
{
    /// <summary>
    /// A table of rows of T: one column per value taken from a row, written as aligned text (a
    /// header line, a unit line, the rows) or as CSV.
    /// </summary>
    public class Table<T>
    {
        private readonly IList<T> rows;
        private readonly List<Column> columns = new List<Column>();

        public Table(IEnumerable<T> rows)
        {
            this.rows = rows.ToList();
        }

        /// <summary>
        /// Adds a column: its header, what it holds, the value of a row, the unit and the number format.
        /// </summary>
        public void AddColumn(string header, string description, Func<T, object> value, string unit, string format = null)
        {
            columns.Add(new Column { Header = header, Description = description, Value = value, Unit = unit, Format = format });
        }

        private string Cell(Column column, T row)
        {
            var value = column.Value(row);
            return value is IFormattable formattable && column.Format != null
                ? formattable.ToString(column.Format, CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            var cells = rows.Select(r => columns.Select(c => Cell(c, r)).ToArray()).ToList();
            var widths = columns.Select((c, i) => new[] { c.Header.Length, c.Unit.Length }.Concat(cells.Select(r => r[i].Length)).Max()).ToArray();
            var b = new StringBuilder();
            b.AppendLine("  " + string.Join("  ", columns.Select((c, i) => c.Header.PadLeft(widths[i]))));
            b.AppendLine("  " + string.Join("  ", columns.Select((c, i) => c.Unit.PadLeft(widths[i]))));
            foreach (var row in cells)
                b.AppendLine("  " + string.Join("  ", row.Select((s, i) => s.PadLeft(widths[i]))));
            return b.ToString();
        }

        /// <summary>
        /// Writes the headers (with their units) and the rows, the cells parted by the separator.
        /// </summary>
        public void WriteCsv(Stream stream, string separator)
        {
            var writer = new StreamWriter(stream, new UTF8Encoding(false));
            writer.WriteLine(string.Join(separator, columns.Select(c => (c.Header + " " + c.Unit).Trim())));
            foreach (var row in rows)
                writer.WriteLine(string.Join(separator, columns.Select(c => Cell(c, row))));
            writer.Flush();
        }

        private class Column
        {
            public string Header;
            public string Description;
            public Func<T, object> Value;
            public string Unit;
            public string Format;
        }
    }

    /// <summary>
    /// Text helpers of the programs: lists as text and the program header.
    /// </summary>
    public static class TextExtensions
    {
        /// <summary>
        /// The items as text, parted by the separator; empty for no items (or none at all).
        /// </summary>
        public static string ListToString<T>(this IEnumerable<T> items, string separator)
        {
            return items == null ? string.Empty : string.Join(separator, items.Select(i => Convert.ToString(i, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// The program's name and version, and its copyright, as printed when it starts.
        /// </summary>
        public static string GetProgramHeader(this Assembly assembly)
        {
            return assembly.GetProductName() + " " + assembly.GetSesamVersionString() + Environment.NewLine + assembly.GetLegalCopyright();
        }
    }
}
