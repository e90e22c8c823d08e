using System.IO;

namespace GALDALOR.NMCP.Common.Core.Interface
{
    public interface IStorageService
    {
        /// <summary>
        /// Save a stream to storage
        /// </summary>
        /// <param name="stream">The serialized stream data of domain model to save</param>
        /// <returns></returns>
        bool SaveToStorage(Stream stream);
        /// <summary>
        /// Writes the stream to the named file rather than to the storage.
        /// </summary>
        void SaveToFile(Stream stream, string fileName);

        /// <summary>
        /// Load a stream from storage
        /// </summary>
        /// <returns>The stream</returns>
        Stream LoadFromStorage();

        bool IsLoadedFromStorage();
    }
}
