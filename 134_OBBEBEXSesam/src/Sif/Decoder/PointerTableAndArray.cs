/*
 * Pairs one pointer table record with a name-keyed set of record addresses and turns the address
 * list into bytes. Adding an address also raises the counters on PointerTable, so PointerTable
 * must hold an IPointerTable before the first add.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// DataGroupPointerTable.
    /// </summary>
    public class PointerTableAndArray : IPointerTableAndArray
    {
        /// <summary>
        /// PointerTableReference.
        /// </summary>
        public int PointerTableReference { get; set; }

        /// <summary>
        /// PointerTableArray.
        /// </summary>
        public SortedDictionary<string, long> PointerTableArray { get; set; } = new SortedDictionary<string, long>();

        /// <summary>
        /// DataGroupTablesDictionary.
        /// </summary>
        public CachedKeyValueSortedDictionary<string, IHeaderData> DataGroupTablesDictionary { get; set; } = new CachedKeyValueSortedDictionary<string, IHeaderData>();

        /// <summary>
        /// Pointer table.
        /// </summary>
        public IHeaderData PointerTable { get; set; }

        /// <summary>
        /// GetByteListPointerTableArray.
        /// </summary>
        /// <returns></returns>
        public List<byte> GetByteListPointerTableArray()
        {
            List<byte> bytes = new List<byte>();
            //10.5.3.2	Pointer and Data Group Table  
            bytes.AddRange(BitConverter.GetBytes(Convert.ToInt64(PointerTableReference)));

            // After PointerTableReference, which is written first as 8 bytes, entries follow in
            // the dictionary's sorted key order rather than the order they were added. Each entry
            // is turned back into its on-file form.
            foreach (KeyValuePair<string, long> keyValuePair in PointerTableArray)
            {
                bytes.AddRange(BitConverter.GetBytes(StaticHelper.GetConvertedAddressInverse(keyValuePair.Value)));
            }

            return bytes;
        }

        /// <summary>
        /// Add to pointer table array.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="address"></param>
        public void AddToPointerTableArray(string name, long address)
        {
            // Add throws on a duplicate name before any counter changes.
            PointerTableArray.Add(name, address);

            IPointerTable pointerTable = PointerTable as IPointerTable;
            pointerTable?.IncrementCounts();           

            // A null or non-IPointerTable PointerTable ends here, and the name added above stays
            // in PointerTableArray.
            if (pointerTable == null)
            {
                throw new ApplicationException("PointerTableAndArray.AddToPointerTableArray -- the pointer table is not IPointerTable");
            }
        }
    }
}
