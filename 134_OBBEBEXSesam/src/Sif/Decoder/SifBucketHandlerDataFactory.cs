using System.Collections.Generic;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Invoke factory to make an instance
    /// </summary>
    public static class SifBucketHandlerDataFactory
    {
        /// <summary>
        /// Make new ISifBucketHandlerData
        /// </summary>
        public static ISifBucketHandlerData Create(SortedDictionary<ISifIndex, ISifBucketDefinition> sortedBucketData)
        {
            // The caller supplies the dictionary; the position always starts at zero here.
            return new SifBucketHandlerData(sortedBucketData);
        }
    }
}
