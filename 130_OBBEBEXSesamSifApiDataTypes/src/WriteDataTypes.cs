using System.Globalization;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Will write all types of specific sif header and data lines
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class WriteDataTypes<T> where T : IWriteDataTypes
    {
        private bool _headerIsNotWritten;
        private readonly CultureInfo _cultureInfo;
        private readonly StreamWriter _streamWriter;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="cultureInfo"></param>
        /// <param name="streamWriter"></param>
        public WriteDataTypes(CultureInfo cultureInfo, StreamWriter streamWriter)
        {
            _headerIsNotWritten = true;
            _cultureInfo = cultureInfo;
            _streamWriter = streamWriter;
        }

        /// <summary>
        /// Will write a single data type to the text file
        /// </summary>
        /// <param name="t"></param>
        /// <param name="overRuleHeaderWriter"></param>
        public void Write(T t, bool overRuleHeaderWriter = false)
        {
            if (!overRuleHeaderWriter)
            {
                if (_headerIsNotWritten)
                {
                    // Cleared before writing, so only the first non overridden call writes a
                    // header.
                    _headerIsNotWritten = false;
                    _streamWriter.WriteLine();
                    _streamWriter.Write(t.ToHeaderString(_cultureInfo));
                    _streamWriter.Flush();
                }
            }

            // Data is flushed after every record, so the file is complete up to the last write
            // even if the process stops.
            _streamWriter.Write(t.ToDataString(_cultureInfo));
            _streamWriter.Flush();
        }
    }
}
