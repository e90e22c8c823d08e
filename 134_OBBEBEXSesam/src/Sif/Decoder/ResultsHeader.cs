/*
 * Holds the RESULTS record of one super element, whose IPFILE points to that super element's
 * pointer table. The reading constructor decodes it from a header buffer and converts IPFILE into
 * PointerToPointerTableForThisSuperElement, the position PointerTable.Create seeks to. The writing
 * constructor takes that position instead, and GetHeaderData turns it back into IPFILE for output.
 * Write dumps the fields as text.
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
    /// RESULTS.
    /// </summary>
    public class ResultsHeader : BaseHeader, IResultsHeader, IHeaderData, IResultsAccess
    {
        /// <summary>
        /// Debug.
        /// </summary>
        private long _nextPositionAtSinFile;

        /// <summary>
        /// Create when writing.
        /// </summary>
        /// <param name="nextPositionAtSinFile"></param>
        /// <param name="iref"></param>
        /// <param name="pointerToPointerTableForThisSuperElement"></param>
        public ResultsHeader(long nextPositionAtSinFile, int iref, long pointerToPointerTableForThisSuperElement) : base("RESULTS ")
        {
            // Writing always uses the NSPI 2 form, with 32 reported as this record's byte size.
            IREF = iref;
            PointerToPointerTableForThisSuperElement = pointerToPointerTableForThisSuperElement;
            NFIELD = 5;
            NSPI = 2;
            SizeOfWrittenData = 32;
            _nextPositionAtSinFile = nextPositionAtSinFile;
        }

        /// <summary>
        /// Create when reading.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="headerAreaBytes"></param>
        /// <param name="nspi"></param>
        public ResultsHeader(int start, ref byte[] headerAreaBytes, int nspi) : base("RESULTS ")
        {
            // Both NSPI values share one layout counted from start: name 0, NFIELD 8, IREF 12,
            // IPFILE 16 (8 bytes) and NotUsed1 24.
            NSPI = nspi;
            var startIndex = start;

            var name = CoreDefinitions.GetStringFromByteArray(headerAreaBytes, start, 8);
            start += 8;

            NFIELD = BitConverter.ToInt32(headerAreaBytes, start);
            start += 4;
            IREF = BitConverter.ToInt32(headerAreaBytes, start);
            start += 4;
            IPFILE = BitConverter.ToInt64(headerAreaBytes, start);
            PointerToPointerTableForThisSuperElement = StaticHelper.GetConvertedAddress(IPFILE);
            start += 8;
            NotUsed1 = BitConverter.ToInt32(headerAreaBytes, start);
            start += 4;

            // This counts from startIndex, so it is 28 wherever the record sits in the buffer.
            NumberOfBytesDecoded = start - startIndex;
            if (NSPI == 1)
            {
                // For NSPI 1 the converted address is shifted by 8 and halved with integer
                // division, so 100 becomes 54 and 101 also becomes 54.
                PointerToPointerTableForThisSuperElement = (PointerToPointerTableForThisSuperElement + 8) / 2;
            }
            SuperElementReferenceForThisSuperElement = IREF;
            // A decoded record reports no written size.
            SizeOfWrittenData = 0;
        }

        /// <summary>
        /// NSPI.
        /// </summary>
        private int NSPI { get; }
        public int IREF { get; }

        /// <summary>
        /// IPFILE.
        /// </summary>
        public long IPFILE { get; set; }

        public int NotUsed1 { get; }

        public long PointerToPointerTableForThisSuperElement { get; set; }

        public int SuperElementReferenceForThisSuperElement { get; }

        public int NumberOfBytesDecoded { get; }

        public int SizeOfWrittenData { get; }

        /// <summary>
        /// Address.
        /// </summary>
        public long Address { get; private set; }

        /// <summary>
        /// GetHeaderData.
        /// </summary>
        /// <returns></returns>
        public List<byte> GetHeaderData()
        {
            var bytes = new List<byte>();
            var start = StaticHelper.GetStartBytes();
            bytes.AddRange(start);

            bytes.AddRange(Encoding.ASCII.GetBytes(Name.PadRight(8)));
            // NFIELD and IREF are written as 4-byte ints, matching offsets 8 and 12 in the reading
            // constructor.
            bytes.AddRange(BitConverter.GetBytes(NFIELD));
            bytes.AddRange(BitConverter.GetBytes(IREF));

            // Address is set 20 bytes past the position given to the writing constructor. The
            // field accumulates, so each further call moves Address another 20.
            _nextPositionAtSinFile += 20;
            Address = _nextPositionAtSinFile;

            // IPFILE is recomputed on each call by reversing the reading conversion, then written
            // as 8 bytes followed by a 4-byte zero for NotUsed1.
            IPFILE = StaticHelper.GetValidConvertedAddressInverse(PointerToPointerTableForThisSuperElement, "ResultsHeader.GetHeaderData - IPFILE", "PointerToPointerTableForThisSuperElement");
            bytes.AddRange(BitConverter.GetBytes(IPFILE));
            var littleEndianInt = BitConverter.GetBytes(0);
            bytes.AddRange(littleEndianInt);

            return bytes;
        }

        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="bheaderAreaBytes"></param>
        /// <param name="start"></param>
        public override void Create(ref byte[] bheaderAreaBytes, int start)
        {
            // Decoding happens in the reading constructor, and this BaseHeader override always
            // throws.
            throw new NotImplementedException("ResultsHeader.Create -- This action is wrong -- Create is invoked due to an error.");
        }

        /// <summary>
        /// Write.
        /// </summary>
        /// <param name="sw"></param>
        public void Write(StreamWriter sw)
        {
            // Invariant culture keeps numbers free of locale separators, and the labels carry the
            // field positions of the record.
            sw.WriteLine("    Name=" + Name);
            sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    2   IREF=" + IREF.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    3-4 IPFILE=" + IPFILE.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("    5   NotUsed1=" + NotUsed1.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("        PointerToPointerTableForThisSuperElement=" + PointerToPointerTableForThisSuperElement.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("        NumberOfBytesDecoded=" + NumberOfBytesDecoded.ToString(CultureInfo.InvariantCulture));
            sw.WriteLine("        NSPI=" + NSPI.ToString(CultureInfo.InvariantCulture));
        }
    }
}
