/*
 * Contract for the versioned server store. It adds items, lists folders, returns the latest or an
 * earlier revision as a stream, and tracks check-out, check-in and per-item history.
 * PluginStorageService reaches it by casting its IServerAdapter, so a server adapter must
 * implement this interface as well. After each check-in, CleanHistory is called with the
 * configured history length.
 */
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IDepot
    {
        bool AddItem(IStorageItem item, Stream clientStream, string description);

        Task<bool> AddItemAsync(IStorageItem item, Stream clientStream, string description);

        Task<ListStorageItemResult> GetFolderAsync(string relativePath);

        Task<Stream> GetLatestItemAsync(IStorageItem item);
        Stream GetRevision(IStorageItem item, IHistoryEntry historyEntry);
        Task<Stream> GetRevisionAsync(IStorageItem item, IHistoryEntry historyEntry);
        bool UndoCheckOut(IStorageItem item);
        bool CheckOut(IStorageItem item);
        bool CheckIn(IStorageItem item, Stream stream, string description);
        IList<IHistoryEntry> GetHistory(IStorageItem item);
        void CleanHistory(IStorageItem item, int historyLength);
    }

}
