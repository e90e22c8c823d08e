/*
 * Contract for the local side of storage. It reads and writes item files under ClientRoot, lists
 * the items in a folder, and exposes timestamps and read-only state. It also lets callers register
 * change callbacks for each item. PluginStorageService pairs it with a depot: it reads client
 * streams to send up, and saves depot streams back through SaveStream or SaveStreamAsync. After a
 * check-out it marks the file writeable, and after a check-in it marks it read-only. Notification
 * can be turned off and on again for each item.
 */
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public delegate void StorageItemChanged(IStorageItem item);
    public interface IClientAdapter : IFileSystemAdapter
    {
        string ClientRoot { get; set; }
        Task<bool> CopyItemLocal(IStorageItem item, string fileNamePath);
        bool CopyAndDeleteSource(IStorageItem item, string fileNamePath);
        Stream GetInputStream(IStorageItem item);
        Stream GetInputStream(string fileNamePath);
        Stream GetOutputStream(IStorageItem item);
        bool SaveStream(IStorageItem item, Stream stream);
        Task<bool> SaveStreamAsync(IStorageItem item, Stream stream);
        IList<IStorageItem> GetFolderItems(string folderPath);
        long GetLastModifiedAsTicks(IStorageItem item);
        IStreamDetails GetStreamDetails(IStorageItem item);
        bool SetReadOnly(IStorageItem item);
        bool SetWriteable(IStorageItem item);
        void AddNotifyStorageItemChanged(IStorageItem item, StorageItemChanged changedFunc);
        void ClearAllNotifyStorageItemChanged();
        void TurnOffNotification(IStorageItem item);
        void TurnOnNotification(IStorageItem item);
    }
}
