/*
 * Reads the array of pointers that a pointer table record points to. It seeks to that record's
 * converted address, reads one leading IREF slot and NGFILE entry slots as a single block, and
 * keeps the addresses of positive entries. NSPI selects 8-byte slots with GetConvertedAddress or
 * 4-byte slots with GetConvertedAddress32. GetTableAreaSize first checks the size against the
 * bytes left in the stream. PointerTableReader calls Create once per pointer table, after that
 * table's StoreData has set PointerToArrayOfPointers and NGFILE.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using SifApi.Core;

    /// <summary>
    /// PointerTableArray.
    /// </summary>
    public class PointerTableArray : IPointerTableArray
    {
        /// <summary>
        /// Iref.
        /// </summary>
        public long IREF { get; private set; }

        /// <summary>
        /// NumberOfBytesDecoded.
        /// </summary>
        public int NumberOfBytesDecoded { get; private set; }

        /// <summary>
        /// PointerTableRecordArray.
        /// </summary>
        public List<long> PointerTableRecordArray { get; private set; }

        /// <summary>
        /// NSPI.
        /// </summary>
        private int NSPI { get; set; }

        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="sinFileStream"></param>
        /// <param name="pointerTable"></param>
        /// <param name="nspi"></param>
        public void Create(ref Stream sinFileStream, IPointerTable pointerTable, int nspi)
        {
            NSPI = nspi;
            var start = pointerTable.PointerToArrayOfPointers;
            var numberOfDataGroups = pointerTable.NGFILE;

            Debug.Assert(sinFileStream != null, nameof(sinFileStream) + " != null");
            // The block read starts here, so this position is what GetTableAreaSize measures the
            // remaining bytes from.
            sinFileStream.Seek(start, SeekOrigin.Begin);

            if (NSPI == 2)
            {
                StoreData(numberOfDataGroups, sinFileStream);
            }
            else if (NSPI == 1)
            {
                StoreData32(numberOfDataGroups, sinFileStream);
            }
            else
            {
                // An unknown NSPI is rejected before reading, and IREF and PointerTableRecordArray
                // keep their previous values.
                throw new ArgumentException("PointerTableArray.Create -- Unknown NSPI = " +
                                             NSPI.ToString(CultureInfo.InvariantCulture));
            }
        }

        private void StoreData(int numberOfDataGroups, Stream sinFileStream)
        {
            var tableAreaSize = GetTableAreaSize(numberOfDataGroups, 8, sinFileStream);
            var tableAreaBytes = new byte[tableAreaSize];
            sinFileStream.Read(tableAreaBytes, 0, tableAreaSize);
            var start = 0;
            // Slot 0 is IREF. The loop adds to start before each read, so group i is read at
            // offset 8 * (i + 1).
            IREF = BitConverter.ToInt64(tableAreaBytes, start);
            PointerTableRecordArray = new List<long>();

            for (int i = 0; i < numberOfDataGroups; i++)
            {
                start += 8;
                var iptrel = BitConverter.ToInt64(tableAreaBytes, start);

                // Zero or negative slots are dropped, so PointerTableRecordArray can be shorter
                // than NGFILE and its indexes need not match slot numbers. For example, with slots
                // 5, 0 and 9 only two addresses are kept.
                if (iptrel <= 0)
                {
                    continue;
                }

                var address = StaticHelper.GetConvertedAddress(iptrel);
                PointerTableRecordArray.Add(address);
            }

            // This adds the IREF slot, so NumberOfBytesDecoded is (NGFILE + 1) * 8, for example 32
            // for 3 groups. Skipped slots are counted too.
            start += 8;
            NumberOfBytesDecoded = start;
        }

        private void StoreData32(int numberOfDataGroups, Stream sinFileStream)
        {
            var tableAreaSize = GetTableAreaSize(numberOfDataGroups, 4, sinFileStream);
            var tableAreaBytes = new byte[tableAreaSize];
            sinFileStream.Read(tableAreaBytes, 0, tableAreaSize);
            var start = 0;
            IREF = BitConverter.ToInt32(tableAreaBytes, start);
            PointerTableRecordArray = new List<long>();

            for (int i = 0; i < numberOfDataGroups; i++)
            {
                start += 4;
                var iptrel = BitConverter.ToInt32(tableAreaBytes, start);

                if (iptrel <= 0)
                {
                    continue;
                }

                var address = StaticHelper.GetConvertedAddress32(iptrel);
                PointerTableRecordArray.Add(address);
            }

            // Counts the leading IREF slot so NumberOfBytesDecoded is (NGFILE + 1) * 4; with 3
            // groups that is 16.
            start += 4;
            NumberOfBytesDecoded = start;
        }

        private static int GetTableAreaSize(int numberOfDataGroups, int entrySize, Stream sinFileStream)
        {
            // Widening to long before adding one and multiplying keeps a huge NGFILE from
            // overflowing int. For example, int.MaxValue groups of 8 bytes gives about 17.2
            // billion, which the check below then refuses.
            var size = ((long)numberOfDataGroups + 1) * entrySize;
            var remaining = sinFileStream.Length - sinFileStream.Position;

            // The check refuses negative counts, areas larger than what remains after the current
            // position, and sizes beyond int.MaxValue, the byte array limit. NGFILE 0 still needs
            // room for the single IREF slot.
            if (numberOfDataGroups < 0 || size > remaining || size > int.MaxValue)
            {
                throw new ArgumentException("PointerTableArray.Create -- Invalid NGFILE = " +
                                             numberOfDataGroups.ToString(CultureInfo.InvariantCulture));
            }

            return (int)size;
        }
    }
}
