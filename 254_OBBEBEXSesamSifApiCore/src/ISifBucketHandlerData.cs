/*
 * Exposes bucket definitions sorted by index, together with a settable position in a file.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifBucketHandlerData {
        SortedDictionary<ISifIndex, ISifBucketDefinition> SortedBucketData { get; }
        long PositionAtFile { get; set; }
    }
}
