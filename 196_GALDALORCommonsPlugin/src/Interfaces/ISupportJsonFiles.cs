/*
 * Declares JSON persistence: formatted and compressed flags, a local cache path, and a
 * geometry-changed check. It also has a post-deserialization hook, an asynchronous save to a
 * folder, a support check and a saved flag.
 */
using System.Threading.Tasks;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISupportJsonFiles
    {
        bool WriteFormatted { get; set; }
        bool WriteCompressed { get; set; }
        string PathForJsonFilesLocalCache { get; set; }
        bool HasGeometryChanged();
        void OnJsonDeserialized();
        Task<bool> SaveJsonFilesAsync(string pathForJsonFiles);
        bool IsSupportingJson();
        
        bool AreJsonFilesSaved { get; set; }
    }
}
