using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Helper class to manage concurrent saving and shutdown validation.
    /// Manages per-calculation save semaphores and tracks active save operations.
    /// </summary>
    internal static class ConcurrentSaveHelper
    {
        /// <summary>
        /// One semaphore per calculation ID, created on first request and never removed, so entries
        /// live for the whole process.
        /// </summary>
        private static readonly Dictionary<Guid, SemaphoreSlim> _saveSemaphores = new Dictionary<Guid, SemaphoreSlim>();
        private static readonly object _semaphoreLock = new object();
        /// <summary>
        /// Only the presence of a key is read elsewhere; the stored time itself is never consulted
        /// here.
        /// </summary>
        private static readonly Dictionary<Guid, DateTime> _lastSaveCompletedTimes = new Dictionary<Guid, DateTime>();
        private static readonly object _saveTimeLock = new object();
        private static int _activeSaveCount = 0;
        private static readonly object _saveCountLock = new object();
        
        // Global database write tracking.
        // Tracks database writes across the app so that the toolbar stays disabled
        // while any database transaction is in progress.
        private static int _activeDatabaseWrites = 0;
        private static readonly object _databaseWriteLock = new object();
        
        // Global database save semaphore to serialize database write operations.
        private static readonly SemaphoreSlim _globalDatabaseSaveSemaphore = new SemaphoreSlim(1, 1);
        
        // Track active GenericCalculation tasks so shutdown can wait for them (they don't use _saveSemaphores).
        // Maps calculationId -> Task that is currently executing the calculation.
        private static readonly Dictionary<Guid, Task> _activeGenericCalculationTasks = new Dictionary<Guid, Task>();
        private static readonly object _genericTaskLock = new object();

        /// <summary>
        /// Registers a GenericCalculation task.
        /// This allows shutdown to wait for these tasks even though they don't use _saveSemaphores.
        /// </summary>
        public static void RegisterGenericCalculationTask(Guid calculationId, Task task)
        {
            lock (_genericTaskLock)
            {
                // A second registration for the same ID replaces the earlier task, so shutdown
                // waits only for the latest one.
                _activeGenericCalculationTasks[calculationId] = task;
                new Logger().Info(typeof(ConcurrentSaveHelper),
                    $"Registered generic calculation task for OID={calculationId}");
            }
        }

        /// <summary>
        /// Unregisters a GenericCalculation task.
        /// </summary>
        public static void UnregisterGenericCalculationTask(Guid calculationId)
        {
            lock (_genericTaskLock)
            {
                if (_activeGenericCalculationTasks.Remove(calculationId))
                {
                    new Logger().Info(typeof(ConcurrentSaveHelper),
                        $"Unregistered generic calculation task for OID={calculationId}");
                }
            }
        }

        /// <summary>
        /// Waits for all active GenericCalculation tasks to complete.
        /// </summary>
        public static async Task WaitForAllGenericCalculationTasksAsync()
        {
            List<Task> tasksToWait;
            // The values are copied under the lock so the await below never holds it; tasks
            // registered after the copy are not waited for.
            lock (_genericTaskLock)
            {
                // Copy the list to avoid holding lock while waiting
                tasksToWait = _activeGenericCalculationTasks.Values.ToList();
            }

            if (tasksToWait.Count > 0)
            {
                new Logger().Info(typeof(ConcurrentSaveHelper),
                    $"Waiting for {tasksToWait.Count} generic calculation task(s) to complete...");
                
                // Task.WhenAll faults if any task faults, but still waits for all of them first;
                // the error is logged and shutdown carries on.
                try
                {
                    await Task.WhenAll(tasksToWait);
                    new Logger().Info(typeof(ConcurrentSaveHelper),
                        "All generic calculation tasks completed.");
                }
                catch (Exception ex)
                {
                    new Logger().Error(typeof(ConcurrentSaveHelper), 
                        "Error waiting for generic calculation tasks during shutdown", ex);
                }
            }
            else
            {
                new Logger().Info(typeof(ConcurrentSaveHelper), 
                    "No active generic calculation tasks to wait for.");
            }
        }

        /// <summary>
        /// Increments the active save operation count.
        /// Returns true if this is the first active save.
        /// </summary>
        public static bool IncrementActiveSaveCount()
        {
            lock (_saveCountLock)
            {
                _activeSaveCount++;
                new Logger().Info(typeof(ConcurrentSaveHelper), $"Active save count: {_activeSaveCount} (incremented)");
                // Returns true only on the transition from 0 to 1, so the caller can disable the
                // toolbar exactly once per burst of saves.
                return _activeSaveCount == 1; // First save
            }
        }

        /// <summary>
        /// Decrements the active save operation count.
        /// Returns true if this was the last active save.
        /// </summary>
        public static bool DecrementActiveSaveCount()
        {
            lock (_saveCountLock)
            {
                // Clamped at zero so an unmatched decrement cannot drive the count negative and
                // leave the toolbar disabled for good.
                if (_activeSaveCount > 0)
                {
                    _activeSaveCount--;
                }
                new Logger().Info(typeof(ConcurrentSaveHelper), $"Active save count: {_activeSaveCount} (decremented)");
                // Also true when the count was already zero, so an extra decrement still reports
                // the end of the last save.
                return _activeSaveCount == 0; // Last save
            }
        }

        /// <summary>
        /// Gets the current active save count.
        /// </summary>
        public static int GetActiveSaveCount()
        {
            lock (_saveCountLock)
            {
                return _activeSaveCount;
            }
        }

        /// <summary>
        /// Forcefully resets the active save count to 0.
        /// 
        /// This is a defensive measure to prevent the toolbar from remaining permanently disabled
        /// if save operations fail to decrement the count.
        /// </summary>
        public static void ResetActiveSaveCount()
        {
            lock (_saveCountLock)
            {
                if (_activeSaveCount > 0)
                {
                    // Logged only when something is actually discarded; a reset at zero is silent.
                    new Logger().Warn(typeof(ConcurrentSaveHelper), 
                        $"Forcefully resetting active save count from {_activeSaveCount} to 0 (defensive recovery)");
                    _activeSaveCount = 0;
                }
            }
        }

        /// <summary>
        /// Increments the active database write count.
        /// Called when a database transaction starts.
        /// </summary>
        public static void IncrementDatabaseWriteCount()
        {
            lock (_databaseWriteLock)
            {
                _activeDatabaseWrites++;
                new Logger().Info(typeof(ConcurrentSaveHelper), $"Active database write count: {_activeDatabaseWrites} (incremented)");
            }
        }

        /// <summary>
        /// Decrements the active database write count.
        /// Called when a database transaction completes.
        /// </summary>
        public static void DecrementDatabaseWriteCount()
        {
            lock (_databaseWriteLock)
            {
                // Same zero clamp as the save count: an extra decrement leaves the count at 0.
                if (_activeDatabaseWrites > 0)
                {
                    _activeDatabaseWrites--;
                }
                new Logger().Info(typeof(ConcurrentSaveHelper), $"Active database write count: {_activeDatabaseWrites} (decremented)");
            }
        }

        /// <summary>
        /// Gets the current active database write count.
        /// </summary>
        public static int GetActiveDatabaseWriteCount()
        {
            lock (_databaseWriteLock)
            {
                return _activeDatabaseWrites;
            }
        }

        /// <summary>
        /// Checks if toolbar should be enabled.
        /// Toolbar must remain DISABLED if either:
        /// - Active save operations exist (save lifecycle in progress)
        /// - Database writes exist (database transaction in progress)
        /// Returns true ONLY when both counts are 0.
        /// </summary>
        public static bool ShouldEnableToolbar()
        {
            // Both locks are taken in the order save, then database write, so the two counts are
            // read as one consistent pair. Any other code that takes both must use the same order.
            lock (_saveCountLock)
            {
                lock (_databaseWriteLock)
                {
                    bool shouldEnable = (_activeSaveCount == 0) && (_activeDatabaseWrites == 0);
                    if (!shouldEnable)
                    {
                        new Logger().Info(typeof(ConcurrentSaveHelper), 
                            $"Toolbar must remain disabled: SaveCount={_activeSaveCount}, DBWriteCount={_activeDatabaseWrites}");
                    }
                    return shouldEnable;
                }
            }
        }

        /// <summary>
        /// Gets the global database save semaphore used to serialize database write operations.
        /// </summary>
        public static SemaphoreSlim GetGlobalDatabaseSaveSemaphore()
        {
            // All database writers must share this single instance; a new semaphore would not
            // serialize anything.
            return _globalDatabaseSaveSemaphore;
        }

        /// <summary>
        /// Gets the save semaphore for a calculation.
        /// Each calculation OID gets its own semaphore for per-calculation serialization.
        /// </summary>
        public static SemaphoreSlim GetSaveSemaphore(Guid calculationId)
        {
            lock (_semaphoreLock)
            {
                // The lookup and the insert happen under one lock, so two callers for the same ID
                // always receive the same semaphore.
                if (!_saveSemaphores.TryGetValue(calculationId, out SemaphoreSlim semaphore))
                {
                    semaphore = new SemaphoreSlim(1, 1);
                    _saveSemaphores[calculationId] = semaphore;
                }
                return semaphore;
            }
        }

        /// <summary>
        /// Records when a save completed for a calculation.
        /// </summary>
        public static void RecordSaveCompleted(Guid calculationId)
        {
            lock (_saveTimeLock)
            {
                // Local time is stored, but callers here only check that the key exists.
                _lastSaveCompletedTimes[calculationId] = DateTime.Now;
            }
        }

        /// <summary>
        /// Checks if a calculation has already been saved.
        /// </summary>
        public static bool WasSaveCompleted(Guid calculationId)
        {
            lock (_saveTimeLock)
            {
                return _lastSaveCompletedTimes.ContainsKey(calculationId);
            }
        }

        /// <summary>
        /// Removes save tracking for a calculation (prevents unlimited dictionary growth).
        /// </summary>
        public static void RemoveSaveTracking(Guid calculationId)
        {
            lock (_saveTimeLock)
            {
                _lastSaveCompletedTimes.Remove(calculationId);
            }
        }

        /// <summary>
        /// Waits for all pending saves to complete.
        /// 
        /// Also waits for the global database semaphore to ensure
        /// no database writes are in progress.
        /// </summary>
        public static async Task WaitForAllPendingSavesAsync()
        {
            List<SemaphoreSlim> semaphores;
            // Snapshot taken under the lock, so semaphores created for calculations started after
            // this point are not waited for.
            lock (_semaphoreLock)
            {
                semaphores = _saveSemaphores.Values.ToList();
            }
            
            // Wait for per-calculation semaphores first
            if (semaphores.Count > 0)
            {
                new Logger().Info(typeof(ConcurrentSaveHelper), 
                    $"Waiting for {semaphores.Count} per-calculation save operation(s) to complete...");

                foreach (var semaphore in semaphores)
                {
                    try
                    {
                        // Acquiring and then releasing at once blocks until the current holder
                        // finishes, without keeping the semaphore. Each semaphore is awaited in
                        // turn, so the total wait is the sum of those still held.
                        await semaphore.WaitAsync();
                        semaphore.Release();
                    }
                    catch (Exception ex)
                    {
                        new Logger().Error(typeof(ConcurrentSaveHelper), "Error waiting for save semaphore during shutdown", ex);
                    }
                }
                
                new Logger().Info(typeof(ConcurrentSaveHelper), 
                    "All per-calculation save operations completed.");
            }

            // Also wait for global database semaphore to ensure
            // no ongoing database writes
            new Logger().Info(typeof(ConcurrentSaveHelper), 
                "Waiting for global database semaphore (ensures no database writes in progress)...");
            
            // Checked after the per-calculation semaphores, because a per-calculation save may
            // still take the global semaphore while it runs.
            try
            {
                await _globalDatabaseSaveSemaphore.WaitAsync();
                // Released at once, so this only waits out the current write. It does not stop new
                // writes that start afterwards.
                _globalDatabaseSaveSemaphore.Release();
                
                new Logger().Info(typeof(ConcurrentSaveHelper), 
                    "Global database semaphore released - all database writes complete.");
            }
            catch (Exception ex)
            {
                new Logger().Error(typeof(ConcurrentSaveHelper), 
                    "Error waiting for global database semaphore during shutdown", ex);
            }
        }
        
        /// <summary>
        /// Cleans up temp calculation files from the Data directory.
        /// 
        /// Removes:
        /// - files in the Data directory that match a calculation temp file pattern
        /// - subdirectories of Data whose name is a calculation ID (GUID)
        /// 
        /// Files or directories that cannot be deleted are logged and skipped.
        /// </summary>
        public static void CleanupAllTempFiles()
        {
            try
            {
                // A missing Data directory is treated as having nothing to clean.
                string dataDirectory = PathUtility.GetDataPath();
                if (!System.IO.Directory.Exists(dataDirectory))
                {
                    return;
                }

                new Logger().Info(typeof(ConcurrentSaveHelper), "Cleaning up temporary calculation files...");

                // Clean up files in root Data directory
                var filesInRoot = System.IO.Directory.GetFiles(dataDirectory, "*.*", 
                    System.IO.SearchOption.TopDirectoryOnly);

                int deletedCount = 0;
                int failedCount = 0;

                // Each file gets its own try, so one locked file is counted as failed and the rest
                // are still processed.
                foreach (var filePath in filesInRoot)
                {
                    try
                    {
                        if (IsCalculationTempFile(filePath))
                        {
                            System.IO.File.Delete(filePath);
                            deletedCount++;
                            new Logger().Info(typeof(ConcurrentSaveHelper), 
                                $"Deleted temp file: {System.IO.Path.GetFileName(filePath)}");
                        }
                    }
                    catch (Exception ex)
                    {
                        failedCount++;
                        new Logger().Warn(typeof(ConcurrentSaveHelper), 
                            $"Failed to delete temp file: {System.IO.Path.GetFileName(filePath)}", ex);
                    }
                }

                // Clean up subdirectories named by calculation ID
                var subdirs = System.IO.Directory.GetDirectories(dataDirectory);
                foreach (var subdir in subdirs)
                {
                    try
                    {
                        // Only delete subdirectories if they're UUIDs (calculation ID pattern)
                        string subdirName = System.IO.Path.GetFileName(subdir);
                        // Only folders named as a GUID are deleted, and recursively; any other
                        // folder in Data is left alone.
                        if (Guid.TryParse(subdirName, out _))
                        {
                            System.IO.Directory.Delete(subdir, recursive: true);
                            // Files and folders are added to the same deleted count, so the totals
                            // do not tell them apart.
                            deletedCount++;
                            new Logger().Info(typeof(ConcurrentSaveHelper), 
                                $"Deleted temp directory: {subdirName}");
                        }
                    }
                    catch (Exception ex)
                    {
                        failedCount++;
                        new Logger().Warn(typeof(ConcurrentSaveHelper), 
                            $"Failed to delete temp directory: {System.IO.Path.GetFileName(subdir)}", ex);
                    }
                }

                new Logger().Info(typeof(ConcurrentSaveHelper), 
                    $"Temp file cleanup complete. Deleted: {deletedCount}, Failed: {failedCount}");
            }
            catch (Exception ex)
            {
                new Logger().Error(typeof(ConcurrentSaveHelper), "Error during temp file cleanup", ex);
            }
        }

        /// <summary>
        /// Determines if a file is a calculation temp file.
        /// Matches file names containing ".copy_" or starting with {UUID}_
        /// </summary>
        private static bool IsCalculationTempFile(string filePath)
        {
            try
            {
                string fileName = System.IO.Path.GetFileName(filePath);
                
                // Pattern 1: {UUID}.copy_{disciplineId}.db (copy-based copies)
                if (fileName.Contains(".copy_"))
                {
                    return true;
                }
                
                // Pattern 2: Any file starting with UUID pattern (e.g., {UUID}_something.db)
                var parts = fileName.Split('_');
                // For example "3f2504e0-4f89-11d3-9a0c-0305e82c3301_x.db" splits to a GUID part
                // and "x.db" and matches. A bare "{GUID}.db" has no underscore, so it does not
                // match.
                if (parts.Length >= 2 && Guid.TryParse(parts[0], out _))
                {
                    return true;
                }
                
                return false;
            }
            catch
            {
                // Any failure counts as "not a temp file", so the file is kept.
                return false;
            }
        }
    }
}
