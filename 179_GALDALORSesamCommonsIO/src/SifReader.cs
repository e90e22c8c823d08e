using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Reads the cards SifWriter writes: the identifier in the first 8 columns, then up to 4 numbers
    /// per line, each 16 wide. Lines whose identifier field is blank continue the card before them;
    /// continuation lines that hold text rather than numbers (DATE and TEXT cards) are skipped, as
    /// a card holds numbers only.
    /// </summary>
    public class SifReader : StreamReader, ISifReader
    {
        private string _nextLine;

        public SifReader(Stream stream) : base(stream)
        {
            _nextLine = ReadLine();
        }

        /// <summary>
        /// Raised after each card read, with the share of the stream read so far (0 to 1); not raised
        /// for a stream that cannot seek.
        /// </summary>
        public event EventHandler<SifReadProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Returns the next card, or null at the end of the stream.
        /// </summary>
        public SifCard ReadCard()
        {
            while (_nextLine != null && IsContinuation(_nextLine))
            {
                _nextLine = ReadLine();
            }

            if (_nextLine == null)
            {
                return null;
            }

            var ident = _nextLine.Substring(0, Math.Min(8, _nextLine.Length)).Trim();
            var data = new List<double>();
            string text = null;
            AddFields(_nextLine, data);
            _nextLine = ReadLine();
            while (_nextLine != null && IsContinuation(_nextLine))
            {
                // A continuation line that is not numbers is the text of a TDxxxx card.
                if (!AddFields(_nextLine, data))
                {
                    var line = _nextLine.Length > 8 ? _nextLine.Substring(8).TrimEnd() : string.Empty;
                    text = text == null ? line : text + Environment.NewLine + line;
                }
                _nextLine = ReadLine();
            }

            if (ProgressChanged != null && BaseStream.CanSeek && BaseStream.Length > 0)
            {
                ProgressChanged(this, new SifReadProgressEventArgs((double)BaseStream.Position / BaseStream.Length));
            }

            return text != null ? new SifTextCard(ident, data.ToArray(), text) : new SifCard(ident, data.ToArray());
        }

        private static bool IsContinuation(string line)
        {
            return line.Length < 8 || line.Substring(0, 8).Trim().Length == 0;
        }

        private static bool AddFields(string line, List<double> data)
        {
            var fields = new List<double>();
            for (var start = 8; start < line.Length; start += 16)
            {
                var field = line.Substring(start, Math.Min(16, line.Length - start)).Trim();
                if (field.Length == 0)
                {
                    continue;
                }

                double value;
                if (!double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return false;
                }

                fields.Add(value);
            }

            data.AddRange(fields);
            return true;
        }
    }

    /// <summary>
    /// The share of a SIF stream read so far, from 0 to 1.
    /// </summary>
    public class SifReadProgressEventArgs : EventArgs
    {
        public SifReadProgressEventArgs(double progress)
        {
            Progress = progress;
        }

        public double Progress { get; }
    }
}
