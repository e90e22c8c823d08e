/*
 * Exposes super element references and the data group tables keyed first by super element
 * reference and then by name, with a getter for one super element's inner map.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISinSuperElementModelAdministrator {
        List<int> SuperElementReferences { get; }
        SortedDictionary<int, SortedDictionary<string, IDataGroupTable>> DataGroupTablesForAllSuperElements { get; }
        SortedDictionary<string, IDataGroupTable> GetDataGroupTablesForASuperElement(int superElementReference);
    }
}
