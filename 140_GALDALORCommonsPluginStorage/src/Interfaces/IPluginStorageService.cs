/*
 * Public face of the storage service. It holds the client and server roots, their adapters and the
 * history settings, and forwards change notifications and client reads to the client adapter.
 * SetAdapters installs both adapters and passes along any roots already set. The root setters also
 * push to adapters already installed, so roots and adapters may be set in either order.
 */
using static GALDALOR.Commons.Plugin.Storage.PluginStorageService;

namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IPluginStorageService
    {
        string ClientRoot { get; set; }
        string ServerRoot { get; set; }
        IClientAdapter ClientAdapter { get; }
        IServerAdapter ServerAdapter { get; }

        void AddNotifyStorageItemChanged(IStorageItem item, StorageItemChanged changedFunc);
        void TurnOffNotification(IStorageItem item);
        void TurnOnNotification(IStorageItem item);

        void SetAdapters(IClientAdapter clientAdapter, IServerAdapter serverAdapter);

        /// <summary>
        /// A stream reading the file at the given path through the client adapter.
        /// </summary>
        System.IO.Stream GetClientInputStream(string fileNamePath);
        IStorageServiceSettings Settings { get; set; }

    }
}
