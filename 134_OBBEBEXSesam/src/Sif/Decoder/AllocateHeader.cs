/*
 * Holds the ALLOCATE header of a SIN file in both directions. Create decodes it from a byte area
 * in either an 11-field layout of 32-bit values or a 21-field layout of 64-bit values.
 * GetHeaderData encodes it back in the 21-field layout, and Write prints it as text. The reader
 * path uses the parameterless constructor and then Create. The writer path uses the offset
 * constructor and then GetHeaderData, which also records the file offset of each pointer word it
 * lays out, so the Address properties are set only once GetHeaderData has run.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using OBBEBEX.Sesam.SifApi.Core;
namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class AllocateHeader : BaseHeader, IAllocateHeader, IAllocateHeaderWriter, IHeaderData
    {
        /// <summary>
        /// Running byte offset in the output file. It starts at the offset given to the
        /// constructor, and GetHeaderData moves it forward to p + 24 + 6 words for a start offset
        /// p.
        /// </summary>
        private long _nextPositionAtSinFile;

        [ExcludeFromCodeCoverage]
        public AllocateHeader() : base("ALLOCATE")
        {
            // A reader writes nothing, so its written size stays zero.
            SizeOfWrittenData = 0;
            _nextPositionAtSinFile = 0;
        }

        public AllocateHeader(long nextPositionAtSinFile) : base("ALLOCATE")
        {
            // Writer defaults use the 21-field 64-bit layout, with the six pointer fields holding
            // the distinct values -1 through -6.
            NFIELD = 21;
            IALOP = 2;
            NotUsed1 = 0;
            IPSL = -1;
            IPSEL = -2;
            IPBEL = -3;
            IPHU = -4;
            IPLU = -5;
            IPAFI = -6;
            NotUsed2 = 0;
            NotUsed3 = 0;
            // Fixed byte count for the written header. GetHeaderData does not recompute it, so
            // changing the written fields means updating this value too.
            SizeOfWrittenData = 96;
            _nextPositionAtSinFile = nextPositionAtSinFile;
        }

        /// <summary>
        /// File offsets of the six pointer words, filled in by GetHeaderData. They stay zero until
        /// it runs.
        /// </summary>
        public long AddressToIPSL { get; private set; }
        public long AddressToIPSEL { get; private set; }
        public long AddressToIPBEL { get; private set; }
        public long AddressToIPHU { get; private set; }
        public long AddressToIPLU { get; private set; }
        public long AddressToIPAFI { get; private set; }

        public long IALOP { get; private set; }
        public long NotUsed1 { get; private set; }
        public long IPSL { get; private set; }
        public long IPSEL { get; private set; }
        public long IPBEL { get; private set; }
        public long IPHU { get; private set; }
        public long IPLU { get; private set; }
        public long IPAFI { get; private set; }
        public long NotUsed2 { get; private set; }
        public long NotUsed3 { get; private set; }
        /// <summary>
        /// Bytes consumed by Create, counted from its start index and including the 8-byte name.
        /// </summary>
        public int NumberOfBytesDecoded { get; private set; }

        public int SizeOfWrittenData { get; }
        public long Address { get; private set; }

        /// <summary>
        /// Serializes in a fixed order: start bytes, the name padded to 8 ASCII characters, NFIELD,
        /// then ten 64-bit values. Because it advances _nextPositionAtSinFile, a second call
        /// reports addresses starting from where the first call ended.
        /// </summary>
        public List<byte> GetHeaderData()
        {
            var listOfData = new List<byte>();

            var preAllocate = StaticHelper.GetStartBytes();
            listOfData.AddRange(preAllocate);
            // ALLOCATE is exactly 8 characters, so no padding is added. A longer name would not be
            // truncated and would shift every later byte.
            listOfData.AddRange(Encoding.ASCII.GetBytes(Name.PadRight(8)));
            listOfData.AddRange(BitConverter.GetBytes(NFIELD));
            listOfData.AddRange(BitConverter.GetBytes(IALOP));
            listOfData.AddRange(BitConverter.GetBytes(NotUsed1));
            // Skips 24 bytes before recording the first address. Example: for a start offset of
            // 1000 and word size W, Address and AddressToIPSL are 1024, AddressToIPSEL is 1024 + W
            // and AddressToIPAFI is 1024 + 5W.
            _nextPositionAtSinFile += 24;
            Address = _nextPositionAtSinFile;
            AddressToIPSL = _nextPositionAtSinFile;
            listOfData.AddRange(BitConverter.GetBytes(IPSL));
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;

            // From here each address is read after the previous word's advance, which equals the
            // offset of the word just appended.
            listOfData.AddRange(BitConverter.GetBytes(IPSEL));
            AddressToIPSEL = _nextPositionAtSinFile;
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;
            listOfData.AddRange(BitConverter.GetBytes(IPBEL));
            AddressToIPBEL = _nextPositionAtSinFile;
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;
            listOfData.AddRange(BitConverter.GetBytes(IPHU));
            AddressToIPHU = _nextPositionAtSinFile;
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;
            listOfData.AddRange(BitConverter.GetBytes(IPLU));
            AddressToIPLU = _nextPositionAtSinFile;
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;
            listOfData.AddRange(BitConverter.GetBytes(IPAFI));
            AddressToIPAFI = _nextPositionAtSinFile;
            _nextPositionAtSinFile += CoreDefinitions.SizeOfWordOnSinFile;

            // The two trailing values get no address and do not advance the offset.
            listOfData.AddRange(BitConverter.GetBytes(NotUsed2));
            listOfData.AddRange(BitConverter.GetBytes(NotUsed3));
            return listOfData;
        }
        /// <summary>
        /// Reads from headerAreaBytes at start: 8 name bytes, a 32-bit NFIELD, then ten fields
        /// whose width depends on NFIELD.
        /// </summary>
        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            var name = CoreDefinitions.GetStringFromByteArray(headerAreaBytes, start, 8);
            // Skips the 8-byte name, since NFIELD follows it immediately.
            var bytesDecoded = start + 8;

            NFIELD = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
            bytesDecoded += CoreDefinitions.I4Conv;

            // An NFIELD of zero or less reads no fields, leaves the other properties as they were
            // and sets NumberOfBytesDecoded to 8 + I4Conv.
            if (NFIELD > 0)
            {
                // 21 words means NFIELD plus ten values of two words each, so they are read as
                // Int64.
                if (NFIELD == 21)
                {
                    IALOP = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    NotUsed1 = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPSL = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPSEL = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPBEL = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPHU = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPLU = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    IPAFI = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    NotUsed2 = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                    NotUsed3 = BitConverter.ToInt64(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I8Conv;
                }
                else if (NFIELD == 11)
                {
                    // 11 words means NFIELD plus ten one-word values, read as Int32 and widened
                    // into the long properties.
                    IALOP = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    NotUsed1 = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPSL = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPSEL = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPBEL = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPHU = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPLU = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    IPAFI = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    NotUsed2 = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                    NotUsed3 = BitConverter.ToInt32(headerAreaBytes, bytesDecoded);
                    bytesDecoded += CoreDefinitions.I4Conv;
                }
                else
                {
                    // NFIELD already holds the unknown value when this throws, and
                    // NumberOfBytesDecoded keeps its value from any earlier call.
                    throw new ArgumentException("AllocateHeader.Create -- Unknown NFIELD = " +
                                                NFIELD.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Example with NFIELD 21: (start + 8 + I4Conv + 10 × I8Conv) − start gives 8 + I4Conv
            // + 10 × I8Conv.
            NumberOfBytesDecoded = bytesDecoded - start;
        }

        /// <summary>
        /// The number before each name is the 1-based word position in the 11- or 21-word layout;
        /// in the 21-word layout each value spans two words.
        /// </summary>
        public void Write(StreamWriter sw)
        {
            sw.WriteLine("    Name=" + Name);
            if (NFIELD == 11)
            {
                sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    2   IALOP=" + IALOP.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    3   NotUsed1=" + NotUsed1.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    4   IPSL=" + IPSL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    5   IPESL=" + IPSEL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    6   IPBEL=" + IPBEL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    7   IPHU=" + IPHU.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    8   IPLU=" + IPLU.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    9   IPAFI=" + IPAFI.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   10   NotUsed2=" + NotUsed2.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   11   NotUsed3=" + NotUsed3.ToString(CultureInfo.InvariantCulture));
            }
            else if (NFIELD == 21)
            {
                sw.WriteLine("    1    NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    2-3  IALOP=" + IALOP.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    4-5  NotUsed1=" + NotUsed1.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    6-7  IPSL=" + IPSL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    8-9  IPESL=" + IPSEL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   10-11 IPBEL=" + IPBEL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   12-13 IPHU=" + IPHU.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   14-15 IPLU=" + IPLU.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   16-17 IPAFI=" + IPAFI.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   18-19 NotUsed2=" + NotUsed2.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("   20-21 NotUsed3=" + NotUsed3.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                // After Create this branch is reached for an NFIELD of zero or less, because
                // Create throws for other positive values.
                sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
            }
            // Printed in every branch. For a header built only by the writer constructor it shows
            // zero, since only Create sets it.
            sw.WriteLine("         NumberOfBytesDecoded=" + NumberOfBytesDecoded.ToString(CultureInfo.InvariantCulture));
        }
    }
}
