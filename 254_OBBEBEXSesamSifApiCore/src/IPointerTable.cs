/*
 * Builds a pointer table from a SIN stream passed by reference, one results header and an nspi
 * count, and exposes its addresses as settable longs.
 */
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPointerTable {
        void Create(ref Stream sinFileStream, IResultsHeader result, int nspi);
        void IncrementCounts();
        int NGFILE { get; }
        long PointerToArrayOfPointers { get; set; }
        long IPTAB { get; set; }
    }
}
