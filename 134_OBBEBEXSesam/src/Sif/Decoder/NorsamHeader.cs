/*
 * Writes and reads the NORSAM record that opens a SIN file's header area. The writer constructor
 * fixes NFIELD at 5 and the size at 32 bytes. GetHeaderData emits the start bytes, the padded name
 * and the four values in order, and records in Address where MRC lands. The reader constructor
 * leaves everything empty for Create, which decodes from start (the record name) and also derives
 * HighestAddressInFileContainingValidData from MRC.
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
    /// First header record of a SIN file: NFIELD 5, then NSWDIV, NSPI (2 for 8-byte words, 1 for
    /// 4-byte words) and the 8-byte MRC, 32 bytes with the start bytes.
    /// </summary>
    public class NorsamHeader : BaseHeader, INorsamHeader, INorsamAccess, IHeaderData
    {
        /// <summary>
        /// File offset at which this record will be written; set only by the writer constructor and
        /// used to place Address.
        /// </summary>
        private readonly long _nextPositionAtSinFile;

        /// <summary>
        /// Reader form: Create fills the fields.
        /// </summary>
        public NorsamHeader() : base("NORSAM  ")
        {
        }

        /// <summary>
        /// Writer form.
        /// </summary>
        public NorsamHeader(long nextPositionAtSinFile, int nswdiv, int nspi, long mrc) : base("NORSAM  ")
        {
            NFIELD = 5;
            NSWDIV = nswdiv;
            NSPI = nspi;
            MRC = mrc;
            SizeOfWrittenData = 32;
            _nextPositionAtSinFile = nextPositionAtSinFile;
        }

        public int NSWDIV { get; private set; }
        public int NSPI { get; private set; }
        public long MRC { get; set; }
        public long HighestAddressInFileContainingValidData { get; set; }
        public int NumberOfBytesDecoded { get; private set; }
        public int SizeOfWrittenData { get; }
        public long Address { get; private set; }

        /// <summary>
        /// Address is assigned inside this method, so it holds MRC's position only after
        /// GetHeaderData has run. MRC lands 24 bytes in because the 32-byte record ends with the
        /// 8-byte MRC.
        /// </summary>
        public List<byte> GetHeaderData()
        {
            var bytes = new List<byte>(StaticHelper.GetStartBytes());
            bytes.AddRange(Encoding.ASCII.GetBytes(Name.PadRight(8)));
            bytes.AddRange(BitConverter.GetBytes(NFIELD));
            bytes.AddRange(BitConverter.GetBytes(NSWDIV));
            bytes.AddRange(BitConverter.GetBytes(NSPI));
            // MRC is the last word; Address is where it lands.
            Address = _nextPositionAtSinFile + 24;
            bytes.AddRange(BitConverter.GetBytes(MRC));
            return bytes;
        }

        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            // bytesDecoded is an absolute index into headerAreaBytes; the first 8 bytes from start
            // are the record name.
            var bytesDecoded = start + 8;
            NFIELD = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
            bytesDecoded += CoreDefinitions.I4Conv;
            NSWDIV = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
            bytesDecoded += CoreDefinitions.I4Conv;
            NSPI = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
            bytesDecoded += CoreDefinitions.I4Conv;
            MRC = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
            bytesDecoded += CoreDefinitions.I8Conv;
            // Only the reader path sets this, from MRC through StaticHelper.GetConvertedAddress;
            // the writer constructor leaves it 0.
            HighestAddressInFileContainingValidData = StaticHelper.GetConvertedAddress(MRC);
            // For a well-formed record this is 8 + 4 + 4 + 4 + 8 = 28 bytes counted from the name.
            NumberOfBytesDecoded = bytesDecoded - start;
        }

        /// <summary>
        /// Declared with new, so a call through a BaseHeader reference runs the base Write and not
        /// this one.
        /// </summary>
        public new void Write(StreamWriter sw)
        {
            sw.WriteLine("    Name=" + Name);
            sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    2   NSWDIV=" + NSWDIV.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    3   NSPI=" + NSPI.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    4-5 MRC=" + MRC.ToString(CultureInfo.InvariantCulture));
        }
    }
}
