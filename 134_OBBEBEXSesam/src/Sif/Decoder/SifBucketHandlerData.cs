using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Position data value at position index code
    /// </summary>
    public class SifBucketHandlerData : ISifBucketHandlerData
    {
        /// <summary>
        /// The position defaults to zero, the start of the type's own region.
        /// </summary>
        public SifBucketHandlerData(SortedDictionary<ISifIndex, ISifBucketDefinition> sortedBucketData, long initialPositionAtFile = 0)
        {
            PositionAtFile = initialPositionAtFile;
            // The dictionary is kept by reference, so callers and this object share it.
            SortedBucketData = sortedBucketData;
        }

        /// <summary>
        /// Position data
        /// </summary>
        public long PositionAtFile { get; set; }

        /// <summary>
        /// Sorted bucket definition
        /// </summary>
        public SortedDictionary<ISifIndex, ISifBucketDefinition> SortedBucketData { get; }
    }
}
