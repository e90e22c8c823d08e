/*
 * HistoryLength defaults to 3, the length passed to CleanHistory after each check-in.
 */
using GALDALOR.Commons.Plugin.Storage.Interfaces;

namespace GALDALOR.Commons.Plugin.Storage.Model
{
    public class StorageServiceSettings : IStorageServiceSettings
    {
        public int HistoryLength { get; set; } = 3;
    }
}
