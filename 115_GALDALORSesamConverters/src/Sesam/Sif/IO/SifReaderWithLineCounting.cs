/*
 * Counts each line read through SifReader so callers can report the current line number.
 */
using GALDALOR.Sesam.Commons.IO;
using System.IO;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.IO
{
    public class SifReaderWithLineCounting : SifReader
    {
        public SifReaderWithLineCounting(Stream s) : base(s) { }

        public int CurrentLineNumber { get; private set; }

        override public string ReadLine()
        {
            // Counted before the read: the property is 0 until the first call and 1 after it.
            CurrentLineNumber++;
            return base.ReadLine();
        }
    }
}
