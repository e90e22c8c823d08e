using System.Collections.Generic;
using System.IO;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Decodes the header area at the start of a SIN file: records of 4 start bytes, an 8-character
    /// name and NFIELD 4-byte words (NFIELD included), up to IEND. NORSAM gives NSPI; each RESULTS
    /// record gives one superelement and the address of its pointer table.
    /// </summary>
    public class HeaderReader : IHeaderReader
    {
        /// <summary>
        /// Header area read in one go; SinWriter's header is far smaller.
        /// </summary>
        private const int MaximalHeaderLength = 65536;

        public List<IResultsHeader> Results { get; } = new List<IResultsHeader>();
        public bool ResultsFound => Results.Count > 0;
        public byte[] HeaderAreaBytes { get; private set; }
        public string HeaderAreaString => HeaderAreaBytes == null ? string.Empty : Encoding.ASCII.GetString(HeaderAreaBytes);
        public int NSPI { get; private set; }

        /// <summary>
        /// Returns 0 when the area ends with IEND after a NORSAM record, 1 when NORSAM is missing,
        /// 2 when the area ends before IEND.
        /// </summary>
        public int DecodeSinHeader(ref Stream sinFileStream)
        {
            sinFileStream.Seek(0, SeekOrigin.Begin);
            var length = (int)System.Math.Min(sinFileStream.Length, MaximalHeaderLength);
            var bytes = new byte[length];
            var read = 0;
            while (read < length)
            {
                var n = sinFileStream.Read(bytes, read, length - read);
                if (n <= 0) break;
                read += n;
            }
            HeaderAreaBytes = bytes;

            var position = 0;
            var norsamFound = false;
            while (position + 16 <= read)
            {
                var start = position + 4;
                var name = CoreDefinitions.GetStringFromByteArray(bytes, start, 8).Trim();
                var nfield = System.BitConverter.ToInt32(bytes, start + 8);
                switch (name)
                {
                    case "NORSAM":
                        var norsam = new NorsamHeader();
                        norsam.Create(ref bytes, start);
                        NSPI = norsam.NSPI;
                        norsamFound = true;
                        break;
                    case "RESULTS":
                        Results.Add(ResultHeaderFactory.CreateReader(start, ref bytes, NSPI));
                        break;
                    case "IEND":
                        return norsamFound ? 0 : 1;
                }

                position = start + 12 + 4 * (nfield - 1);
            }

            return norsamFound ? 2 : 1;
        }
    }
}
