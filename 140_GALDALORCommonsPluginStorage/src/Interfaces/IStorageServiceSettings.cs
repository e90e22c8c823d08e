/*
 * Service tuning; HistoryLength caps the history kept after each check-in.
 */
namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IStorageServiceSettings
    {
        int HistoryLength { get; set; }
    }
}
