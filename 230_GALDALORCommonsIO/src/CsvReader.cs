namespace GALDALOR.Commons.IO
{
    /// <summary>
    /// Reads delimited lines as raw string fields. The first line is consumed as the header when
    /// the reader is built, so records start at the second line.
    /// </summary>
    public class CsvReader : System.IO.StreamReader
    {
        #region Fields

        private int lineNumber;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader"/> class.
        /// </summary>
        /// <param name="s">The s.</param>
        public CsvReader(System.IO.Stream s)
            : base(s)
        {
            this.Separator = ',';
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvReader"/> class.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="separator">The separator.</param>
        public CsvReader(System.IO.Stream s, char separator)
            : base(s)
        {
            this.Separator = separator;
            this.Initialize();
        }

        /// <summary>
        /// Resets the line number and reads the header, if any.
        /// </summary>
        private void Initialize()
        {
            this.lineNumber = 0;
            if (!this.EndOfStream)
            {
                // The header is read through ReadRecord, so it counts as line 1 and
                // CurrentLineNumber is 1 before the first data record.
                this.Header = this.ReadRecord();
            }
        }

        /// <summary>
        /// Gets the separator.
        /// </summary>
        /// <value>The separator.</value>
        public char Separator { get; private set; }

        /// <summary>
        /// Gets the current line number.
        /// </summary>
        public int CurrentLineNumber
        {
            get
            {
                return this.lineNumber;
            }
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public string[] Header { get; private set; }

        /// <summary>
        /// Reads a record.
        /// </summary>
        /// <returns></returns>
        public string[] ReadRecord()
        {
            if (this.EndOfStream)
            {
                return null;
            }

            string line = this.ReadLine();
            this.lineNumber++;

            // Splitting is plain: quoted fields are not recognised, so a separator inside quotes
            // still splits the field. An empty line yields one empty field.
            return line.Split(this.Separator);
        }
    }
}
