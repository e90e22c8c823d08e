/*
 * Reads and writes the PTAB record, which holds a super element's count of data groups, its
 * reference number and the file pointer to its array of record pointers. When reading,
 * PointerTableReader builds one with the default constructor and calls Create, which seeks to the
 * position given by the RESULTS record, reads 64 bytes and decodes them by NSPI. When writing, the
 * full constructor fills the fields and GetHeaderData turns them into bytes. Between the two,
 * AddToPointerTableArray on the owning PointerTableAndArray calls IncrementCounts once for each
 * record added.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// 3.2.3 Pointer Table (PTAB)
    /// </summary>
    public class PointerTable : IPointerTable, IHeaderData
    {
        /// <summary>
        /// Debug.
        /// </summary>
        private long _nextPositionAtSinFile;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PointerTable()
        {
            // On the reading path nothing is written, and NSPI stays 2 only until Create replaces
            // it with the file's value.
            SizeOfWrittenData = 0;
            _nextPositionAtSinFile = 0;
            NSPI = 2;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nextPositionAtSinFile"></param>
        /// <param name="pointerToArrayOfPointers"></param>
        /// <param name="ngfile"></param>
        /// <param name="iref"></param>
        /// <param name="nspi"></param>
        public PointerTable(long nextPositionAtSinFile, long pointerToArrayOfPointers, int ngfile, long iref, int nspi = 2)
        {
            // On the writing path NFIELD is 5 and both counters start at ngfile. The
            // three-argument factory writer passes 0, so the counters then track entries added
            // later.
            NAME = "PTAB    ".PadRight(8);
            NFIELD = 5;
            PointerToArrayOfPointers = pointerToArrayOfPointers;
            NGFILE = ngfile; // number of data groups currently i.e. updated whenever a new record is added.
            NWALL = ngfile;
            IREF = iref;
            _nextPositionAtSinFile = nextPositionAtSinFile;
            // 64 is the sum of the NSPI 2 layout that StoreData decodes: 4 pad, 8 name, 12, 4
            // NFIELD, 12, 8 IPTAB, 4 NGFILE, 4 NWALL and 8 IREF.
            SizeOfWrittenData = 64;
            NumberOfBytesDecoded = 64;
            NSPI = nspi;
        }

        /// <summary>
        /// Dotnet bits for data.
        /// </summary>
        /// <returns></returns>
        public List<byte> GetHeaderData()
        {
            var bytes = new List<byte>();
            var start = StaticHelper.GetStartBytes();
            bytes.AddRange(start);
            bytes.AddRange(Encoding.ASCII.GetBytes(NAME.PadRight(8)));
            // One four-byte zero block is reused for all six unused int fields.
            var littleEndianInt = BitConverter.GetBytes(0);
            bytes.AddRange(littleEndianInt);
            bytes.AddRange(littleEndianInt);
            bytes.AddRange(littleEndianInt);
            bytes.AddRange(BitConverter.GetBytes(NFIELD));
            bytes.AddRange(littleEndianInt);
            bytes.AddRange(littleEndianInt);
            bytes.AddRange(littleEndianInt);

            // 40 is the offset at which StoreData finds IPTAB (4 pad, 8 name, 12, 4 NFIELD, 12),
            // so Address gives the place of IPTAB. The field accumulates, so each further call
            // moves Address another 40.
            _nextPositionAtSinFile += 40;
            Address = _nextPositionAtSinFile;

            // IPTAB is recomputed from PointerToArrayOfPointers on every call and reverses the
            // GetConvertedAddress that StoreData applies when reading.
            IPTAB = StaticHelper.GetValidConvertedAddressInverse(PointerToArrayOfPointers, "PointerTable.GetHeaderData - IPTAB", "PointerToArrayOfPointers");
            bytes.AddRange(BitConverter.GetBytes(IPTAB));
            // The counts are taken at call time, so records added after this call are not in these
            // bytes.
            bytes.AddRange(BitConverter.GetBytes(NGFILE));
            bytes.AddRange(BitConverter.GetBytes(NWALL));
            bytes.AddRange(BitConverter.GetBytes(IREF));

            return bytes;
        }

        /// <summary>
        /// Size of written data.
        /// </summary>
        public int SizeOfWrittenData { get; }

        public long Address { get; private set; }

        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="sinFileStream"></param>
        /// <param name="result"></param>
        /// <param name="nspi"></param>
        public void Create(ref Stream sinFileStream, IResultsHeader result, int nspi)
        {
            NSPI = nspi;
            // The buffer is sized for the NSPI 2 layout; the NSPI 1 layout uses only its first 32
            // bytes.
            var bheaderAreaBytes = new byte[64];
            // The RESULTS record supplies this position, and ResultsHeader has already adjusted it
            // for NSPI 1.
            var start = result.PointerToPointerTableForThisSuperElement;
            Debug.Assert(sinFileStream != null, nameof(sinFileStream) + " != null");
            sinFileStream.Seek(start, SeekOrigin.Begin);
            sinFileStream.Read(bheaderAreaBytes, 0, bheaderAreaBytes.Length);
            StoreData(ref bheaderAreaBytes);
        }

        /// <summary>
        /// When adding a new record to the array of pointers to records the 
        /// counters in the pointer table must be increased as well.
        /// </summary>
        public void IncrementCounts()
        {
            // Both counters move together, one step for each entry that AddToPointerTableArray
            // adds.
            NGFILE++;
            NWALL++;
        }

        /// <summary>
        /// NGFILE.
        /// </summary>
        public int NGFILE { get; private set; }

        /// <summary>
        /// IPTAB
        /// </summary>
        public long IPTAB { get; set; }

        /// <summary>
        /// PointerToArrayOfPointers.
        /// </summary>
        public long PointerToArrayOfPointers { get; set; }

        /// <summary>
        /// NAME.
        /// </summary>
        public string NAME { get; private set; }

        /// <summary>
        /// NumberOfBytesDecoded.
        /// </summary>
        public int NumberOfBytesDecoded { get; private set; }

        /// <summary>
        /// NWALL.
        /// </summary>
        public int NWALL { get; private set; }

        /// <summary>
        /// IREF.
        /// </summary>
        public long IREF { get; private set; }

        /// <summary>
        /// Set NFIELD.
        /// </summary>
        public int NFIELD { get; private set; }

        /// <summary>
        /// NSPI.
        /// </summary>
        private int NSPI { get; set; }

        /// <summary>
        /// Store the data.
        /// </summary>
        /// <param name="inputDataBytes"></param>
        private void StoreData(ref byte[] inputDataBytes)
        {
            int start = 0;

            // The NSPI 2 offsets from the buffer start are: name 4, NFIELD 24, IPTAB 40 (8 bytes),
            // NGFILE 48, NWALL 52 and IREF 56 (8 bytes). Decoding ends at 64.
            if (NSPI == 2)
            {
                start += 4; // Pad.
                NAME = CoreDefinitions.GetStringFromByteArray(inputDataBytes, start, 8);
                start += 8;
                start += 12;
                NFIELD = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                start += 12;
                IPTAB = BitConverter.ToInt64(inputDataBytes, start);
                start += 8;
                // This converted address is where PointerTableArray.Create seeks.
                PointerToArrayOfPointers = StaticHelper.GetConvertedAddress(IPTAB);
                NGFILE = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                NWALL = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                IREF = BitConverter.ToInt64(inputDataBytes, start);
                start += 8;
                NumberOfBytesDecoded = start;
            }
            else if (NSPI == 1)
            {
                // NSPI 1 has no pad and uses 4-byte pointers: name 0, NFIELD 8, IPTAB 16, NGFILE
                // 20, NWALL 24 and IREF 28, so 32 bytes are decoded. IPTAB goes through the 32-bit
                // conversion.
                NAME = CoreDefinitions.GetStringFromByteArray(inputDataBytes, start, 8);
                start += 8;
                NFIELD = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                start += 4;
                IPTAB = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                PointerToArrayOfPointers = StaticHelper.GetConvertedAddress32(IPTAB);
                NGFILE = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                NWALL = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                IREF = BitConverter.ToInt32(inputDataBytes, start);
                start += 4;
                NumberOfBytesDecoded = start;
            }
            else
            {
                // Any NSPI other than 1 or 2 is rejected before a field is read.
                throw new ArgumentException("PointerTable.StoreData -- Unknown NSPI = " +
                                              NSPI.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
