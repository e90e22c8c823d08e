/*
 * Adds JSON-based variants of the stream save and open to the local cache contract.
 */
using System.IO;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISupportLocalCacheJson : ISupportLocalCache
    {
        void SaveLocalCacheJson(Stream stream);
        void OpenLocalCacheJson(Stream stream);
    }
}
