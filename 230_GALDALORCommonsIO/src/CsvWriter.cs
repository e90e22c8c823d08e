namespace GALDALOR.Commons.IO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Export data to CSV.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class CsvWriter<T> : IDisposable
    {
        #region Fields

        /// <summary>
        /// Underlying writer
        /// </summary>
        private StreamWriter writer;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvWriter{T}" /> class.
        /// </summary>
        /// <param name="s">The stream to write to.</param>
        public CsvWriter(Stream s)
        {
            // The current culture makes numbers and dates depend on the machine. That is why ';'
            // is the default separator, since ',' may be the decimal mark.
            this.FormatProvider = CultureInfo.CurrentCulture;
            this.writer = new StreamWriter(s);
            this.ColumnDefinitions = new List<ColumnDefinition>();
            this.Separator = ';';
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // After Close the writer is null, so calling Close or Dispose twice is harmless, but
            // Export afterwards throws NullReferenceException.
            if (this.writer != null && this.writer != null)
            {
                this.writer.Dispose();
            }

            // Disposing the StreamWriter also closes the stream passed to the constructor.
            this.writer = null;
        }

        #region IDisposable Support

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// Gets or sets the separator.
        /// </summary>
        /// <value>The separator.</value>
        public char Separator { get; set; }

        /// <summary>
        /// Gets the column definitions.
        /// </summary>
        /// <value>The column definitions.</value>
        public IList<ColumnDefinition> ColumnDefinitions { get; private set; }

        /// <summary>
        /// Gets or sets the format provider.
        /// </summary>
        /// <value>The format provider.</value>
        public IFormatProvider FormatProvider { get; set; }

        /// <summary>
        /// Adds a new column.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="getter">The getter.</param>
        public void AddColumn(string header, Func<T, object> getter)
        {
            this.AddColumn(header, getter, null);
        }

        /// <summary>
        /// Adds a new column.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="getter">The getter.</param>
        /// <param name="formatString">The format string.</param>
        public void AddColumn(string header, Func<T, object> getter, string formatString)
        {
            if (string.IsNullOrEmpty(formatString))
            {
                // "{0}" writes the value with the provider's default formatting.
                formatString = "{0}";
            }

            // if the format string doesn't contain any placeholders, put the entire string inside one
            if (!formatString.Contains("{0"))
            {
                // A bare format such as "F3" becomes "{0:F3}". A string that already holds "{0",
                // such as "{0:F2} m", is used as a composite format unchanged.
                formatString = "{0:" + formatString + "}";
            }

            this.ColumnDefinitions.Add(new ColumnDefinition { Header = header, Getter = getter, FormatString = formatString });
        }

        /// <summary>
        /// Exports the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        public void Export(IEnumerable<T> source)
        {
            // Header
            for (int i = 0; i < this.ColumnDefinitions.Count; i++)
            {
                // The header row is written even when there are no columns or no items. With zero
                // columns nothing, not even a line break, is written.
                this.writer.Write(this.ColumnDefinitions[i].Header);
                if (i < this.ColumnDefinitions.Count - 1)
                {
                    this.writer.Write(this.Separator);
                }
                else
                {
                    this.writer.WriteLine();
                }
            }

            // Data rows
            foreach (T item in source)
            {
                // Null items are skipped completely, so the row count can be lower than the source
                // count.
                if (item == null)
                {
                    continue;
                }

                for (int i = 0; i < this.ColumnDefinitions.Count; i++)
                {
                    // Values are not quoted or escaped. A formatted value or header that contains
                    // the separator or a newline will shift the columns when the file is read
                    // back.
                    string str = string.Format(this.FormatProvider, this.ColumnDefinitions[i].FormatString, this.ColumnDefinitions[i].Getter(item));
                    this.writer.Write(str);
                    if (i < this.ColumnDefinitions.Count - 1)
                    {
                        this.writer.Write(this.Separator);
                    }
                    else
                    {
                        this.writer.WriteLine();
                    }
                }
            }

            // Flush without closing, so Export can be called again. Each call writes another
            // header row.
            this.writer.Flush();
        }

        /// <summary>
        /// This class defines the exported columns.
        /// </summary>
        public class ColumnDefinition
        {
            /// <summary>
            /// Gets or sets the header.
            /// </summary>
            /// <value>The header.</value>
            public string Header { get; set; }

            /// <summary>
            /// Gets or sets the getter.
            /// </summary>
            /// <value>The getter.</value>
            public Func<T, object> Getter { get; set; }

            /// <summary>
            /// Gets or sets the string format.
            /// </summary>
            /// <value>The string format.</value>
            public string FormatString { get; set; }
        }
    }
}
