namespace GALDALOR.Commons.IO
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Wraps a CsvReader and converts each field to a double. Every field that fails to parse
    /// becomes NaN rather than throwing.
    /// </summary>
    public class CsvResultReader : System.IDisposable
    {
        #region Fields

        /// <summary>
        /// The CSV reader
        /// </summary>
        private readonly CsvReader csvReader;

        /// <summary>
        /// The result format
        /// </summary>
        private readonly System.IFormatProvider resultFormat;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvResultReader"/> class.
        /// </summary>
        /// <param name="s">The s.</param>
        public CsvResultReader(System.IO.Stream s)
        {
            this.csvReader = new CsvReader(s);
            this.resultFormat = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvResultReader"/> class.
        /// </summary>
        /// <param name="s">The s.</param>
        public CsvResultReader(System.IO.Stream s, char separator, System.IFormatProvider format)
        {
            this.csvReader = new CsvReader(s, separator);
            this.resultFormat = format;
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public string[] Header
        {
            get
            {
                return this.csvReader.Header;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [end of file].
        /// </summary>
        /// <value><c>true</c> if [end of file]; otherwise, <c>false</c>.</value>
        public bool EndOfFile
        {
            get
            {
                return this.csvReader.EndOfStream;
            }
        }

        /// <summary>
        /// Reads a record.
        /// </summary>
        /// <returns></returns>
        public double[] ReadRecord()
        {
            if (this.EndOfFile)
            {
                return null;
            }

            // The header is already consumed by the inner reader, so this is always a data line.
            string[] input = this.csvReader.ReadRecord();
            double[] results = new double[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                double d;
                // NumberStyles.Any accepts thousands separators and currency symbols. With the
                // invariant culture, "1,5" is read as 15, so a comma-decimal file needs a matching
                // culture and a different separator.
                if (double.TryParse(input[i], NumberStyles.Any, this.resultFormat, out d))
                {
                    results[i] = d;
                }
                else
                {
                    // NaN keeps the column positions intact, so index i still matches Header[i]
                    // for text cells or empty cells.
                    results[i] = double.NaN;
                }
            }

            return results;
        }

        /// <summary>
        /// Reads all records.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<double[]> ReadAll()
        {
            // The loop is lazy: each record is read only when the caller advances the enumerator,
            // and disposing this object mid-enumeration breaks it.
            while (!this.EndOfFile)
            {
                yield return this.ReadRecord();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        public void Dispose()
        {
            // This also closes the stream passed in, because the StreamReader owns it.
            this.csvReader.Dispose();
        }
    }
}
