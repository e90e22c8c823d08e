/*
 * Pairs a pointer table reference and its header data with a sorted name-to-address map.
 * AddToPointerTableArray extends that map and GetByteListPointerTableArray turns it into bytes.
 * The interface also holds a cached sorted map of data group tables by name.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPointerTableAndArray {
        int PointerTableReference { get; set; }
        IHeaderData PointerTable { get; set; }
        SortedDictionary<string, long> PointerTableArray { get; set; }
        CachedKeyValueSortedDictionary<string, IHeaderData> DataGroupTablesDictionary { get; set; }
        List<byte> GetByteListPointerTableArray();
        void AddToPointerTableArray(string name, long address);
    }
}
