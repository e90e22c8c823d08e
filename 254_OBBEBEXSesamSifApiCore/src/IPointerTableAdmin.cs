/*
 * Exposes the list of pointer table arrays, each holding a list of long records.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IPointerTableAdmin {
        List<IPointerTableArray> PointerTableArrays { get; }
    }
}
