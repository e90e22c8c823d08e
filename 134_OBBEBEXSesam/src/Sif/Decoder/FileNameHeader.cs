/*
 * Builds and parses the FILENAME record of the header area. The writer constructor derives the
 * word count, NFIELD, the written size and the data address from the name. GetHeaderData then
 * emits the start bytes, the padded record name, NFIELD and the blank-padded file name. Create
 * reads NFIELD back and takes NFIELD − 1 words as the name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// FILENAME header record: NFIELD, then the file name in ASCII padded with blanks to whole
    /// 4-byte words.
    /// </summary>
    public class FileNameHeader : BaseHeader, IHeaderData
    {
        public FileNameHeader() : base("FILENAME")
        {
        }

        public FileNameHeader(long nextPositionAtSinFile, string fileName) : base("FILENAME")
        {
            FileName = fileName ?? string.Empty;
            // Rounds up to whole 4-byte words: a 9-character name gives (9 + 3) / 4 = 3 words, so
            // NFIELD 4 and 16 + 12 = 28 bytes written. An empty or null name gives 0 words and
            // NFIELD 1.
            var numberOfWords = (FileName.Length + 3) / 4;
            NFIELD = 1 + numberOfWords;
            SizeOfWrittenData = 16 + 4 * numberOfWords;
            Address = nextPositionAtSinFile + 16;
        }

        public string FileName { get; private set; }
        public int NumberOfBytesDecoded { get; private set; }
        public int SizeOfWrittenData { get; }
        public long Address { get; }

        public List<byte> GetHeaderData()
        {
            var bytes = new List<byte>(StaticHelper.GetStartBytes());
            bytes.AddRange(Encoding.ASCII.GetBytes(Name.PadRight(8)));
            bytes.AddRange(BitConverter.GetBytes(NFIELD));
            // Padding to 4 * (NFIELD − 1) makes the name fill exactly the words NFIELD announces.
            // The example name of 9 characters gets 3 trailing blanks.
            bytes.AddRange(Encoding.ASCII.GetBytes(FileName.PadRight(4 * (NFIELD - 1))));
            return bytes;
        }

        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            NFIELD = BitConverter.ToInt32(headerAreaBytes, start + 8);
            // Here start points at the record name, so NFIELD sits 8 bytes in and the name 12
            // bytes in. TrimEnd drops the blank padding written by GetHeaderData.
            FileName = Encoding.ASCII.GetString(headerAreaBytes, start + 12, 4 * (NFIELD - 1)).TrimEnd();
            NumberOfBytesDecoded = 12 + 4 * (NFIELD - 1);
        }

        public new void Write(StreamWriter sw)
        {
            sw.WriteLine("    Name=" + Name);
            sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("        FileName=" + FileName);
        }
    }
}
