using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Storage.Adapters.Helpers;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;
using log4net;

namespace GALDALOR.Commons.Plugin.Storage.Adapters
{
    internal class FileServerAdapter : IServerAdapter, IDepot
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public FileServerAdapter()
        {
            ConnectionString = null;
        }

        public FileServerAdapter(string connectionString, string serverRoot)
        {
            Log.DebugFormat("{0} connectionString: {1}, serverRoot: {2}", MethodInfo.GetCurrentMethod(),
                connectionString, serverRoot);

            ConnectionString = connectionString;
            ServerRoot = serverRoot;
        }

        public string ConnectionString { get; set; }

        public string ServerRoot { get; set; }

        /// <summary>
        ///     Adds a new item to root path and adds [original] history.
        ///     If clientStream is null only adds history i.e. doesn't add revision.
        /// </summary>
        public bool AddItem(IStorageItem item, Stream clientStream, string description)
        {
            if (string.IsNullOrWhiteSpace(item.FileName))
            {
                return false;
            }

            var result = false;
            var itemRootPath = Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\'));
            if (!Directory.Exists(itemRootPath))
            {
                try
                {
                    Directory.CreateDirectory(itemRootPath);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            var itemPath = Path.Combine(itemRootPath, item.FileName);
            var historyPath = itemPath + StorageItemHelper.HISTORYEXT;
            if (File.Exists(historyPath))
            {
                return result;
            }

            var utcTimeTicks = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            if (clientStream != null)
            {
                result = AddRevision(itemPath, clientStream, utcTimeTicks);
            }

            item.History.Clear();
            item.History.Add(new HistoryEntry
            {
                HistoryType = EnumHistoryType.Original,
                DateTimeString = utcTimeTicks,
                Signature = Environment.UserName,
                Description = description
            });
            StorageItemHelper.Save(historyPath, (StorageItem)item);
            if (clientStream == null)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        ///     Adds a new item to root path and adds [original] history.
        ///     If clientStream is null only adds history i.e. doesn't add revision.
        /// </summary>
        public async Task<bool> AddItemAsync(IStorageItem item, Stream clientStream, string description)
        {
            var result = false;
            var itemRootPath = Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\'));
            if (!Directory.Exists(itemRootPath))
            {
                Directory.CreateDirectory(itemRootPath);
            }

            var itemPath = Path.Combine(itemRootPath, item.FileName);
            var historyPath = itemPath + StorageItemHelper.HISTORYEXT;
            if (File.Exists(historyPath))
            {
                return result;
            }

            var utcTimeTicks = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            if (clientStream != null)
            {
                result = await AddRevisionAsync(itemPath, clientStream, utcTimeTicks);
            }

            item.History.Clear();
            item.History.Add(new HistoryEntry
            {
                HistoryType = EnumHistoryType.Original,
                DateTimeString = utcTimeTicks,
                Signature = Environment.UserName,
                Description = description
            });
            StorageItemHelper.Save(historyPath, (StorageItem)item);

            return result;
        }

        public bool CheckIn(IStorageItem item, Stream stream, string description)
        {
            if (string.IsNullOrWhiteSpace(item?.FileName))
            {
                throw new Exception("Can't CheckIn file without name.");
            }

            var itemRootPath = Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\'));
            if (!Directory.Exists(itemRootPath))
            {
                Directory.CreateDirectory(itemRootPath);
            }

            var itemPath = Path.Combine(itemRootPath, item.FileName);
            var historyPath = itemPath + StorageItemHelper.HISTORYEXT;
            var utcTimeTicks = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            if (StorageItemHelper.CheckIn(historyPath, description, utcTimeTicks))
            {
                AddRevision(itemPath, stream, utcTimeTicks);

                return true;
            }

            return false;
        }

        public bool CheckOut(IStorageItem item)
        {
            if (string.IsNullOrWhiteSpace(item?.FileName))
            {
                throw new Exception("Can't CheckOut file without name.");
            }

            var fileNamePath = Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')), item.FileName) +
                               StorageItemHelper.HISTORYEXT;
            return StorageItemHelper.CheckOut(fileNamePath);
        }

        public bool UndoCheckOut(IStorageItem item)
        {
            if (string.IsNullOrWhiteSpace(item?.FileName))
            {
                return false;
            }

            var fileNamePath = Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')), item.FileName) +
                               StorageItemHelper.HISTORYEXT;
            return StorageItemHelper.UndoCheckOut(fileNamePath);
        }

        /// <summary>
        ///     Lists all stored [original] History file names.
        /// </summary>
        public async Task<ListStorageItemResult> GetFolderAsync(string relativePath)
        {
            var result = new ListStorageItemResult();

            var rootPath = new DirectoryInfo(Path.Combine(ServerRoot, relativePath.TrimStart('\\')));

            if (!rootPath.Exists)
            {
                result.ErrorCode = DepotErrorCode.NoNewVer;

                return result;
            }

            var directories = rootPath.GetFiles("*" + StorageItemHelper.HISTORYEXT, SearchOption.AllDirectories);

            foreach (var directory in directories)
            {
                var entry = new StorageItem();
                string[] root = { ServerRoot };
                if (directory.Directory != null)
                {
                    var part = directory.Directory.FullName.Split(root, StringSplitOptions.RemoveEmptyEntries);
                    if (part.Length <= 0)
                    {
                        continue;
                    }

                    entry.FileName = Path.GetFileNameWithoutExtension(directory.Name);
                    entry.RelativePath = part[0];
                    entry.History = GetHistory(entry);

                    result.List.Add(entry);
                }
            }

            return result;
        }

        public IList<IHistoryEntry> GetHistory(IStorageItem item)
        {
            if (item == null || string.IsNullOrWhiteSpace(item.FileName))
            {
                return null;
            }

            var storageItem = StorageItemHelper.Open(Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')),
                                                         item.FileName) + StorageItemHelper.HISTORYEXT);

            if (storageItem == null)
            {
                return null;
            }

            return storageItem.History;
        }

        /// <summary>
        ///     Gets latest item (disregarding check out status)
        /// </summary>
        public async Task<Stream> GetLatestItemAsync(IStorageItem item)
        {
            var path = Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')), item.FileName);
            var storageItem = StorageItemHelper.Open(path + StorageItemHelper.HISTORYEXT);

            var latestItem = storageItem.History[storageItem.History.Count - 1];
            if (latestItem.HistoryType == EnumHistoryType.CheckOut)
            {
                latestItem = storageItem.History[storageItem.History.Count - 2];
            }

            var reader = new BinaryReader(File.Open(path + '.' + latestItem.DateTimeString, FileMode.Open));
            return reader.BaseStream;
        }

        public Stream GetRevision(IStorageItem item, IHistoryEntry historyEntry)
        {
            var itemPath =
                Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')), item.FileName);
            var utcTimeTicks = historyEntry.DateTimeString;

            var reader = new BinaryReader(File.Open(itemPath + "." + utcTimeTicks, FileMode.Open));
            return reader.BaseStream;
        }

        public async Task<Stream> GetRevisionAsync(IStorageItem item, IHistoryEntry historyEntry)
        {
            var itemPath =
                Path.Combine(Path.Combine(ServerRoot, item.RelativePath.TrimStart('\\')), item.FileName);
            var utcTimeTicks = historyEntry.DateTimeString;

            var reader = new BinaryReader(File.Open(itemPath + "." + utcTimeTicks, FileMode.Open));
            return reader.BaseStream;
        }

        private bool AddRevision(string itemPath, Stream clientStream, string utcTimeTicks)
        {
            // A null stream (CheckIn without a local copy) leaves an empty revision file.
            using (var writer = new BinaryWriter(File.Open(itemPath + '.' + utcTimeTicks, FileMode.Create)))
            {
                clientStream?.CopyTo(writer.BaseStream);
            }

            clientStream?.Dispose();

            return true;
        }

        private async Task<bool> AddRevisionAsync(string itemPath, Stream clientStream, string utcTimeTicks)
        {
            using (var writer =
                   new BinaryWriter(File.Open(itemPath + '.' + utcTimeTicks, FileMode.Create)))
            {
                await clientStream.CopyToAsync(writer.BaseStream);
            }

            clientStream.Dispose();

            return true;
        }

        public void CleanHistory(IStorageItem item, int historyLength)
        {
            if (string.IsNullOrWhiteSpace(item?.FileName))
            {
                return;
            }

            try
            {
                StorageItemHelper.RemoveRevisions(Path.Combine(Path.Combine(ServerRoot,
                        item.RelativePath.TrimStart('\\')),
                    item.FileName), historyLength);
            }
            catch (Exception e)
            {
                Log.Error($"Unable to clean History: {e.Message}", e);
                Console.WriteLine(e.Message);
            }
        }
    }
}
