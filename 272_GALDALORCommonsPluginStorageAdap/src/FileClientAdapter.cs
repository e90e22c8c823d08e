/*
 * Maps storage items to files below ClientRoot and does the local file work for them: reading,
 * writing, copying in, read-only flags, details, folder listing and change watching. Every
 * item-based method finds its file through PathOf, while the string-path overloads act on the path
 * exactly as given. SaveStream is the single writer shared by the copy methods, and it keeps a
 * file's read-only flag across an overwrite. Watchers are kept in a dictionary keyed by the
 * resolved path, at most one per file, and every access to it takes a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.Plugin.Storage.Model;

namespace GALDALOR.Commons.Plugin.Storage.Adapters
{
    /// <summary>
    /// The local side of plugin storage: each item is the file ClientRoot\RelativePath\FileName.
    /// Checked-in files are kept read-only and made writable on check-out; saving a newer version
    /// over a file keeps its read-only state.
    /// </summary>
    internal class FileClientAdapter : IClientAdapter
    {
        /// <summary>
        /// Keyed by the full path from PathOf. Adding a watcher for a path that already has one
        /// disposes the old watcher, and ClearAllNotifyStorageItemChanged disposes them all.
        /// </summary>
        private readonly Dictionary<string, FileSystemWatcher> _watchers = new Dictionary<string, FileSystemWatcher>();

        public string ClientRoot { get; set; }

        private string PathOf(IStorageItem item)
        {
            // Leading backslashes are trimmed because Path.Combine drops all earlier parts when a
            // later part is rooted, so a RelativePath of "\Sub" would otherwise discard
            // ClientRoot. A null root or folder counts as empty.
            return Path.Combine(ClientRoot ?? "", (item.RelativePath ?? "").TrimStart('\\'), item.FileName);
        }

        public Task<bool> CopyItemLocal(IStorageItem item, string fileNamePath)
        {
            // The copy runs on a thread-pool thread, and the source file stays open only while
            // SaveStream copies it.
            return Task.Run(() =>
            {
                using (var source = File.OpenRead(fileNamePath))
                {
                    return SaveStream(item, source);
                }
            });
        }

        public bool CopyAndDeleteSource(IStorageItem item, string fileNamePath)
        {
            // The delete runs only after SaveStream succeeded and after the using block has closed
            // the source. An exception while opening or saving propagates and leaves the source
            // file in place.
            using (var source = File.OpenRead(fileNamePath))
            {
                if (!SaveStream(item, source))
                {
                    return false;
                }
            }
            File.Delete(fileNamePath);
            return true;
        }

        public Stream GetInputStream(IStorageItem item)
        {
            return GetInputStream(PathOf(item));
        }

        /// <summary>Null when the file does not exist.</summary>
        public Stream GetInputStream(string fileNamePath)
        {
            // The caller owns the returned stream and has to dispose it.
            return File.Exists(fileNamePath) ? File.OpenRead(fileNamePath) : null;
        }

        public Stream GetOutputStream(IStorageItem item)
        {
            var path = PathOf(item);
            // CreateDirectory makes any missing parent folders and does nothing when they exist.
            // File.Create replaces any existing content.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Create(path);
        }

        /// <summary>Writes the stream as the item's file; false for no stream.</summary>
        public bool SaveStream(IStorageItem item, Stream stream)
        {
            // A null stream is the only false result; errors while writing throw instead.
            if (stream == null)
            {
                return false;
            }
            var path = PathOf(item);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Read-only is cleared first because File.Create cannot open a read-only file for
            // writing. The old state is restored afterwards, so a new file ends up writable and a
            // checked-in file stays read-only.
            bool readOnly = File.Exists(path) && new FileInfo(path).IsReadOnly;
            if (readOnly)
            {
                new FileInfo(path).IsReadOnly = false;
            }
            using (var file = File.Create(path))
            {
                // CopyTo copies from the stream's current position to its end, and the caller
                // still owns the stream.
                stream.CopyTo(file);
            }
            new FileInfo(path).IsReadOnly = readOnly;
            return true;
        }

        public Task<bool> SaveStreamAsync(IStorageItem item, Stream stream)
        {
            return Task.Run(() => SaveStream(item, stream));
        }

        /// <summary>
        /// The files of a folder (below ClientRoot unless the path is absolute), with their folder
        /// relative to ClientRoot; none when the folder does not exist.
        /// </summary>
        public IList<IStorageItem> GetFolderItems(string folderPath)
        {
            // Path.Combine returns folderPath alone when it is absolute, so an absolute folder is
            // used without ClientRoot.
            var folder = Path.Combine(ClientRoot ?? "", folderPath ?? "");
            if (!Directory.Exists(folder))
            {
                return new List<IStorageItem>();
            }
            // The root gets exactly one trailing separator, so a sibling folder whose name merely
            // starts with the root's last name does not match. Example: root C:\Data\ with folder
            // C:\Data\Parts gives RelativePath "Parts", while a folder outside the root keeps its
            // full path.
            var root = Path.GetFullPath(ClientRoot ?? "").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullFolder = Path.GetFullPath(folder);
            var relative = fullFolder.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullFolder.Substring(root.Length) : fullFolder;
            // Only files directly in the folder are listed; subfolders are not searched.
            return Directory.GetFiles(folder)
                .Select(f => (IStorageItem)new StorageItem { FileName = Path.GetFileName(f), RelativePath = relative })
                .ToList();
        }

        /// <summary>The last write time (UTC) of the file in ticks, 0 when it does not exist.</summary>
        public long GetLastModifiedAsTicks(IStorageItem item)
        {
            var path = PathOf(item);
            // The value is in UTC, so it does not shift with the machine's time zone.
            return File.Exists(path) ? File.GetLastWriteTimeUtc(path).Ticks : 0;
        }

        public IStreamDetails GetStreamDetails(IStorageItem item)
        {
            var details = new StreamDetails();
            // Any exception while reading the file info is recorded in the details instead of
            // thrown. The times here are local, unlike the UTC ticks above.
            try
            {
                var file = new FileInfo(PathOf(item));
                details.StreamDoExist = file.Exists;
                if (file.Exists)
                {
                    details.LastAccessTime = file.LastAccessTime;
                    details.LastWriteTime = file.LastWriteTime;
                    details.IsReadOnly = file.IsReadOnly;
                }
            }
            catch (Exception ex)
            {
                details.ErrorAccessing = true;
                details.ErrorMessage = ex.Message;
            }
            return details;
        }

        public bool SetReadOnly(IStorageItem item)
        {
            return SetReadOnly(item, true);
        }

        public bool SetWriteable(IStorageItem item)
        {
            return SetReadOnly(item, false);
        }

        private bool SetReadOnly(IStorageItem item, bool readOnly)
        {
            var file = new FileInfo(PathOf(item));
            // A missing file gives false and changes nothing.
            if (!file.Exists)
            {
                return false;
            }
            file.IsReadOnly = readOnly;
            return true;
        }

        /// <summary>Calls changedFunc when the item's file is changed on disk.</summary>
        public void AddNotifyStorageItemChanged(IStorageItem item, StorageItemChanged changedFunc)
        {
            var path = PathOf(item);
            var folder = Path.GetDirectoryName(path);
            // Without the folder no watcher is created, so changedFunc is never called.
            if (!Directory.Exists(folder))
            {
                return;
            }
            // This stops any existing watcher for the path from raising events before the new one
            // is made; the old watcher is disposed under the lock below.
            TurnOffNotification(item);
            // The filter covers only this file name, for writes and size changes.
            // FileSystemWatcher raises events on a thread-pool thread, possibly more than once per
            // save, so changedFunc must cope with both.
            var watcher = new FileSystemWatcher(folder, Path.GetFileName(path)) { NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size };
            watcher.Changed += (s, e) => changedFunc(item);
            watcher.EnableRaisingEvents = true;
            lock (_watchers)
            {
                if (_watchers.TryGetValue(path, out var old))
                {
                    old.Dispose();
                }
                _watchers[path] = watcher;
            }
        }

        public void ClearAllNotifyStorageItemChanged()
        {
            lock (_watchers)
            {
                foreach (var watcher in _watchers.Values)
                {
                    watcher.Dispose();
                }
                _watchers.Clear();
            }
        }

        public void TurnOffNotification(IStorageItem item)
        {
            SetNotification(item, false);
        }

        public void TurnOnNotification(IStorageItem item)
        {
            SetNotification(item, true);
        }

        private void SetNotification(IStorageItem item, bool on)
        {
            lock (_watchers)
            {
                // An item without a watcher is ignored.
                if (_watchers.TryGetValue(PathOf(item), out var watcher))
                {
                    watcher.EnableRaisingEvents = on;
                }
            }
        }

        /// <summary>The file below the installation, application-data or documents folder; null when missing.</summary>
        public Stream GetStreamFromSpecialFolder(SpecialFolder folder, string relativeFilePath)
        {
            string root;
            switch (folder)
            {
                case SpecialFolder.InstallationFolder:
                    // The installation folder is the folder of the assembly that holds this
                    // adapter.
                    root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    break;
                case SpecialFolder.AppData:
                    root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    break;
                // Any other value falls back to the documents folder.
                default:
                    root = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                    break;
            }
            // A missing file gives null.
            return GetInputStream(Path.Combine(root, relativeFilePath));
        }

        /// <summary>
        /// This method and the string overloads below take raw paths and do not resolve them
        /// through ClientRoot.
        /// </summary>
        public void Move(string oldfile, string newfile)
        {
            File.Move(oldfile, newfile);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public void DeleteFile(IStorageItem item)
        {
            DeleteFile(PathOf(item));
        }

        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public bool Exists(IStorageItem item)
        {
            return Exists(PathOf(item));
        }
    }
}
