/*
 * Coordinates a local client adapter with a versioned depot reached through the server adapter.
 * Data moves from client to depot by reading a client input stream and handing it to the depot, as
 * in add and check-in. It moves from depot to client by fetching a revision stream and saving it
 * through the client adapter, as in get latest, revert and get revision. Check-out and check-in
 * also switch the local file between writeable and read-only. Both adapters must be installed
 * before any operation, and every depot call casts ServerAdapter to IDepot. Searches match file
 * names in a depot listing or a client folder.
 */
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace GALDALOR.Commons.Plugin.Storage
{
    public class PluginStorageService : IPluginStorageService
    {
        /// <summary>
        /// Name-matching modes for FindInDepot and FindOnClient; any other value falls back to
        /// Contains.
        /// </summary>
        public enum SearchOptions
        {
            Contains,
            StartsWith,
            EndsWith,
            Equals
        }

        private string _clientRoot;

        private string _serverRoot;

        public string DepotRoot { get; set; }

        public IServerAdapter ServerAdapter { get; set; }

        public IClientAdapter ClientAdapter { get; set; }

        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static bool IsMultiUserEnabled { get; set; }

        /// <summary>
        /// The setter stores the root and forwards it to the client adapter if one exists.
        /// Otherwise SetAdapters forwards it later, so either order works.
        /// </summary>
        public string ClientRoot
        {
            get => _clientRoot;
            set
            {
                _clientRoot = value;
                if (ClientAdapter != null)
                {
                    ClientAdapter.ClientRoot = _clientRoot;
                }
            }
        }

        /// <summary>
        /// Same forwarding as ClientRoot, to the server adapter.
        /// </summary>
        public string ServerRoot
        {
            get => _serverRoot;
            set
            {
                _serverRoot = value;
                if (ServerAdapter != null)
                {
                    ServerAdapter.ServerRoot = _serverRoot;
                }
            }
        }

        /// <summary>
        /// Defaults to a HistoryLength of 3; CheckIn reads it to trim depot history.
        /// </summary>
        public IStorageServiceSettings Settings { get; set; } = new StorageServiceSettings();

        /// <summary>
        /// Installs the adapters and copies any roots already set onto them. Passing a null adapter
        /// while its root is set throws NullReferenceException.
        /// </summary>
        public void SetAdapters(IClientAdapter clientAdapter, IServerAdapter serverAdapter)
        {
            ClientAdapter = clientAdapter;
            if (_clientRoot is not null)
            {
                ClientAdapter.ClientRoot = _clientRoot;
            }

            ServerAdapter = serverAdapter;
            if (_serverRoot is not null)
            {
                ServerAdapter.ServerRoot = _serverRoot;
            }
        }

        /// <summary>
        /// Reads the local file through the client adapter and hands the stream to the depot. If
        /// ServerAdapter does not implement IDepot, the cast throws InvalidCastException.
        /// </summary>
        public async Task<bool> AddItemAsync(IStorageItem item, string description)
        {
            var cs = ClientAdapter.GetInputStream(item);
            var retval = await ((IDepot)ServerAdapter).AddItemAsync(item, cs, description);
            return retval;
        }

        /// <summary>
        /// Adds each item listed in the client folder one after another. The result is that of the
        /// last item only, and false for an empty folder.
        /// </summary>
        public async Task<bool> AddFolderAsync(string relativeFolderName, string description)
        {
            var retval = false;
            var items = ClientAdapter.GetFolderItems(relativeFolderName);
            foreach (var item in items)
            {
                retval = await AddItemAsync(item, description);
            }

            return retval;
        }

        public async Task<bool> CopyItemLocal(IStorageItem item, string fileNamePath)
        {
            return await ClientAdapter.CopyItemLocal(item, fileNamePath);
        }

        /// <summary>
        /// Lists the depot folder and saves each item locally. As in AddFolderAsync, only the last
        /// item's result is returned, and false when the folder is empty.
        /// </summary>
        public async Task<bool> GetLatestFolderAsync(string folder)
        {
            var retval = false;
            var files = (await ((IDepot)ServerAdapter).GetFolderAsync(folder));
            foreach (var sitem in files.List)
            {
                retval = await GetLatestItemAsync(sitem);
            }
            return retval;
        }

        /// <summary>
        /// Fetches the newest depot stream and overwrites the local copy through SaveStreamAsync.
        /// </summary>
        public async Task<bool> GetLatestItemAsync(IStorageItem item)
        {
            var ss = await ((IDepot)ServerAdapter).GetLatestItemAsync(item);
            var retval = await ClientAdapter.SaveStreamAsync(item, ss);
            return retval;
        }

        /// <summary>
        /// Same steps as GetLatestItemAsync: local changes are replaced by the newest depot
        /// version.
        /// </summary>
        public async Task<bool> RevertItemAsync(IStorageItem item)
        {
            var ss = await ((IDepot)ServerAdapter).GetLatestItemAsync(item);
            var retval = await ClientAdapter.SaveStreamAsync(item, ss);
            return retval;
        }

        /// <summary>
        /// Writes the chosen revision over the local file. GetServerStream returns the same stream
        /// without writing it.
        /// </summary>
        public bool GetRevision(IStorageItem item, IHistoryEntry historyEntry)
        {
            var ss = ((IDepot)ServerAdapter).GetRevision(item, historyEntry);
            var retval = ClientAdapter.SaveStream(item, ss);
            return retval;
        }

        public async Task<bool> GetRevisionAsync(IStorageItem item, IHistoryEntry historyEntry)
        {
            var ss = await ((IDepot)ServerAdapter).GetRevisionAsync(item, historyEntry);
            var retval = await ClientAdapter.SaveStreamAsync(item, ss);
            return retval;
        }

        public Stream GetServerStream(IStorageItem item, IHistoryEntry historyEntry)
        {
            return ((IDepot)ServerAdapter).GetRevision(item, historyEntry);
        }

        public Stream GetClientInputStream(IStorageItem item)
        {
            return ClientAdapter.GetInputStream(item);
        }

        public Stream GetClientInputStream(string fileNamePath)
        {
            return ClientAdapter.GetInputStream(fileNamePath);
        }

        public Stream GetClientOutputStream(IStorageItem item)
        {
            return ClientAdapter.GetOutputStream(item);
        }

        /// <summary>
        /// Checks out in the depot first; the local file is made writeable only on success. The
        /// result of SetWriteable is not checked.
        /// </summary>
        public bool CheckOut(IStorageItem item)
        {
            if (((IDepot)ServerAdapter).CheckOut(item))
            {
                ClientAdapter.SetWriteable(item);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Casting a null ServerAdapter yields null, so ?. and ?? return false instead of throwing.
        /// ClientAdapter is still required on success.
        /// </summary>
        public bool UndoCheckOut(IStorageItem item)
        {
            if (((IDepot)ServerAdapter)?.UndoCheckOut(item) ?? false)
            {
                ClientAdapter.SetReadOnly(item);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Order: read the local file, check it in to the depot, trim depot history to
        /// Settings.HistoryLength, then make the local file read-only. Trimming and read-only
        /// happen whatever CheckIn returned, and the method returns the depot's CheckIn result.
        /// </summary>
        public bool CheckIn(IStorageItem item, string description)
        {
            var ms = ClientAdapter.GetInputStream(item);
            var retval = ((IDepot)ServerAdapter).CheckIn(item, ms, description);
            ((IDepot)ServerAdapter).CleanHistory(item, Settings.HistoryLength);
            ClientAdapter.SetReadOnly(item);
            return retval;
        }

        public IList<IHistoryEntry> GetHistory(IStorageItem item)
        {
            return ((IDepot)ServerAdapter).GetHistory(item);
        }

        public long GetLastModifiedAsTicks(IStorageItem item)
        {
            return ClientAdapter.GetLastModifiedAsTicks(item);
        }

        /// <summary>
        /// Lists the depot from a single backslash and filters by FileName. EndsWith and StartsWith
        /// with a string argument compare case-sensitively under the current culture, while Equals
        /// and Contains compare ordinally. For example, searchString ".xml" with EndsWith keeps
        /// "a.xml" but not "a.XML".
        /// </summary>
        public async Task<IList<IStorageItem>> FindInDepot(string searchString, SearchOptions searchOptions = SearchOptions.EndsWith)
        {
            var foundItems = new List<IStorageItem>();
            var files = await ((IDepot)ServerAdapter).GetFolderAsync("\\");
            switch (searchOptions)
            {
                case SearchOptions.EndsWith:
                    foreach (var storageItem in files.List)
                    {
                        if (storageItem.FileName.EndsWith(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.StartsWith:
                    foreach (var storageItem in files.List)
                    {
                        if (storageItem.FileName.StartsWith(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.Equals:
                    foreach (var storageItem in files.List)
                    {
                        if (storageItem.FileName.Equals(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.Contains:
                default:
                    foreach (var storageItem in files.List)
                    {
                        if (storageItem.FileName.Contains(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
            }
            return foundItems;
        }

        /// <summary>
        /// Searches the client root itself, with the same matching as FindInDepot.
        /// </summary>
        public Task<IList<IStorageItem>> FindOnClient(string searchString, SearchOptions searchOptions = SearchOptions.EndsWith)
        {
            // An empty folder makes Path.Combine return ClientRoot unchanged. The explicit type
            // argument lets the List result match the Task<IList<IStorageItem>> return type.
            return Task.Run<IList<IStorageItem>>(() => FindOnClient(string.Empty, searchString, searchOptions));
        }

        /// <summary>
        /// Runs the synchronous search on a thread-pool thread.
        /// </summary>
        public Task<List<IStorageItem>> FindOnClientAsync(string vesselFolder, string searchString,
            SearchOptions searchOptions = SearchOptions.EndsWith)
        {
            return Task.Run(() => FindOnClient(vesselFolder, searchString, searchOptions));
        }

        /// <summary>
        /// The folder is combined with ClientAdapter.ClientRoot before listing, so it is taken
        /// relative to the client root. A rooted folder replaces the root, because Path.Combine
        /// then returns it alone.
        /// </summary>
        public List<IStorageItem> FindOnClient(string vesselFolder, string searchString, SearchOptions searchOptions = SearchOptions.EndsWith)
        {
            var foundItems = new List<IStorageItem>();
            var files = ClientAdapter.GetFolderItems(Path.Combine(ClientAdapter.ClientRoot, vesselFolder));
            switch (searchOptions)
            {
                case SearchOptions.EndsWith:
                    foreach (var storageItem in files)
                    {
                        if (storageItem.FileName.EndsWith(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.StartsWith:
                    foreach (var storageItem in files)
                    {
                        if (storageItem.FileName.StartsWith(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.Equals:
                    foreach (var storageItem in files)
                    {
                        if (storageItem.FileName.Equals(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
                case SearchOptions.Contains:
                default:
                    foreach (var storageItem in files)
                    {
                        if (storageItem.FileName.Contains(searchString))
                            foundItems.Add(storageItem);
                    }
                    break;
            }
            return foundItems;
        }

        /// <summary>
        /// Unlike the toggles below, this throws if no client adapter is set.
        /// </summary>
        public void AddNotifyStorageItemChanged(IStorageItem item, StorageItemChanged changedFunc)
        {
            ClientAdapter.AddNotifyStorageItemChanged(item, changedFunc);
        }

        /// <summary>
        /// The ?. makes this a no-op until a client adapter is installed; TurnOnNotification
        /// behaves the same way.
        /// </summary>
        public void TurnOffNotification(IStorageItem item)
        {
            ClientAdapter?.TurnOffNotification(item);
        }

        public void TurnOnNotification(IStorageItem item)
        {
            ClientAdapter?.TurnOnNotification(item);
        }
    }
}
