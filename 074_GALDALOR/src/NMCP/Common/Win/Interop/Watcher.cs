using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.Common.Win.Interop
{
    /// <summary>
    /// Polls the watched files every 3 seconds and raises FileClosed once a file is no longer open.
    /// </summary>
    public class Watcher
    {
        private System.Timers.Timer _timer;
        private int _isProcessing;
        public const int PollingIntervalInMilliseconds = 3000;

        /// <summary>
        /// Event raised when file is closed
        /// </summary>
        public event EventHandler<FileClosedEventArgs> FileClosed;

        /// <summary>
        /// Event raised when file is changed
        /// </summary>
        public event EventHandler<FileChangedEventArgs> FileChanged;

        /// <summary>
        /// Method to check if file is open/being used
        /// </summary>
        public Func<string, bool> IsFileOpen { get; set; }

        // Singleton instance
        private static Watcher _singleton;

        public static Watcher Singleton
        {
            get
            {
                if (_singleton == null)
                {
                    _singleton = new Watcher();
                }
                return _singleton;
            }
        }

        // List of files to watch
        private ConcurrentBag<string> _watchedItems;

        // Track files that have been processed as closed
        private ConcurrentBag<string> _closedFiles;

        // Track files that have been processed as changed
        private ConcurrentBag<string> _changedFiles;

        private Watcher()
        {
            _watchedItems = new ConcurrentBag<string>();
            _changedFiles = new ConcurrentBag<string>();
            _closedFiles = new ConcurrentBag<string>();
            _timer = new System.Timers.Timer(PollingIntervalInMilliseconds); // Set the interval in milliseconds
            _timer.Elapsed += TimerElapsed;

            IsFileOpen = IsFileOpenFunc;
            FileClosed += Watcher_FileClosed; // for backup
        }

        /// <summary>
        /// Add file to watch list
        /// </summary>
        public void AddWatchedItem(string fileFullName)
        {
            // This check and the Add are not atomic, so concurrent adds of one path can store
            // duplicates.
            if (!_watchedItems.Contains(fileFullName))
            {
                _watchedItems.Add(fileFullName);
            }
            // Start watching
            if(_watchedItems.Count > 0)
            {
                StartWatching(); 
            }
        }

        /// <summary>
        /// Remove file from watch list
        /// </summary>
        public void RemoveWatchedItem(string fileFullName)
        {
            // The early check is case-sensitive while the match below ignores case, so a path
            // differing only in case returns here.
            if (!_watchedItems.Contains(fileFullName))
            {
                return;
            }

            var tempBag = new System.Collections.Generic.List<string>();
            bool found = false;
            
            // ConcurrentBag cannot remove a single item, so the whole bag is drained and refilled
            // without the match; only the first match is moved to the closed list.
            while (_watchedItems.TryTake(out var item))
            {
                if (!found && item.Equals(fileFullName, StringComparison.OrdinalIgnoreCase))
                {
                    // Queued to the closed list so the next tick raises FileClosed for it.
                    _closedFiles.Add(item);
                    found = true;
                }
                else
                {
                    tempBag.Add(item);
                }
            }
            foreach (var item in tempBag)
            {
                _watchedItems.Add(item);
            }
            // Stop watching
            if (_watchedItems.Count <= 0)
            {
                StopWatching();
            }
        }

        internal void StartWatching()
        {
            if(!_timer.Enabled)
            {
                _timer.Start();
            }
        }

        internal void StopWatching()
        {
            if(_timer.Enabled)
            {
                _timer.Stop();
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Prevent overlapping timer executions
            if (Interlocked.CompareExchange(ref _isProcessing, 1, 0) != 0)
            {
                return; // Another execution is already in progress
            }

            try
            {
                // Check all opened files to see if there's any closed file should be removed from watch list
                foreach (var file in _watchedItems)
                {
                    if (file == null)
                    {
                        continue;
                    }
                    // A missing file is never reported closed and stays watched.
                    if(File.Exists(file) && !_closedFiles.Contains(file) && !IsFileOpen(file))
                    {
                        new Logger.Logger().Info(typeof(Watcher), $"File no longer locked, removing from watch list: {file}");
                        // Removing during enumeration is allowed because ConcurrentBag enumerates
                        // a snapshot.
                        RemoveWatchedItem(file);
                    }
                }

                // There is any file changed, raise the change event
                while (_changedFiles.TryTake(out var file))
                {
                    FileChanged?.Invoke(this, new FileChangedEventArgs { FileFullName = file });
                }

                // Check closed files, raise the close event
                while (_closedFiles.TryTake(out var file))
                {
                    new Logger.Logger().Info(typeof(Watcher), $"Firing FileClosed event for: {file}");
                    // Raises this class's own handler first, which calls RemoveWatchedItem again;
                    // it returns early since the path is already gone.
                    FileClosed?.Invoke(this, new FileClosedEventArgs { FileFullName = file });
                }
            }
            finally
            {
                // Always re-enable polling for next cycle
                Interlocked.Exchange(ref _isProcessing, 0);
            }
        }

        private void Watcher_FileClosed(object sender, FileClosedEventArgs e)
        {
            // Remove the closed file from the watch list
            RemoveWatchedItem(e.FileFullName);
        }

        private bool IsFileOpenFunc(string fileFullName)
        {
            return InteropHelper.IsFileLocked(fileFullName);
        }
    }
}
