/*
 * Wraps a StreamReader and counts the lines read through it, passing end-of-stream checks and
 * closing straight to the underlying reader.
 */
using System.IO;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public class LineCountingReader : ILineReader
    {
        private readonly StreamReader streamReader;

        public LineCountingReader(StreamReader streamReader)
        {
            this.streamReader = streamReader;
            LinesRead = 0;
        }

        public bool EndOfStream => streamReader.EndOfStream;

        public int LinesRead { get; private set; }

        public string ReadLine()
        {
            var currentLine = streamReader.ReadLine();
            // The count also rises on a read at end of stream that returns null.
            LinesRead++;
            return currentLine;
        }

        public void Close()
        {
            streamReader.Close();
        }
    }
}
