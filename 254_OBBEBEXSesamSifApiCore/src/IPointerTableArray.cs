/*
 * Exposes one pointer table as a list of long record values.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPointerTableArray {
        List<long> PointerTableRecordArray { get; }
    }
}
