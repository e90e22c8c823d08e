using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALDALOR.NMCP.Common.Logger;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Helper class for managing concurrent save operations when multiple Excel calculations
    /// are saved simultaneously. Provides locking mechanisms for database operations and
    /// tracking of ongoing saves to properly coordinate UI updates.
    /// </summary>
    public static class ConcurrentSaveHelper
    {
        /// <summary>
        /// Global semaphore for database save operations (static - serializes ALL database writes across all threads).
        /// Only one thread can write to database at a time to prevent "Database is locked" errors.
        /// </summary>
        private static readonly SemaphoreSlim _globalDatabaseSaveSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Per-calculation semaphores for preventing concurrent saves of the same calculation.
        /// Ensures multiple rapid saves of the same file don't conflict.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, SemaphoreSlim> _perCalculationSemaphores = new ConcurrentDictionary<Guid, SemaphoreSlim>();

        /// <summary>
        /// Tasks tracking active save operations for each calculation.
        /// Used to prevent close from completing before background save finishes.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, Task> _activeSaveTasks = new ConcurrentDictionary<Guid, Task>();

        /// <summary>
        /// Calculations whose save to the database has completed.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, bool> _completedSaves = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Tasks running generic (non-Excel) calculations.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, Task> _genericCalculationTasks = new ConcurrentDictionary<Guid, Task>();

        /// <summary>
        /// Global counter of database writes currently in progress.
        /// Maintained separately from save count to track actual database lock contention.
        /// </summary>
        private static int _activeDatabaseWrites = 0;

        /// <summary>
        /// Global counter of currently active save operations across all calculations.
        /// Used to determine when to enable/disable toolbar (when this reaches 0).
        /// </summary>
        private static int _activeSaves = 0;

        /// <summary>
        /// Global flag to disable all auto-save functionality (for debugging/testing)
        /// </summary>
        public static bool AutoSaveEnabled { get; set; } = false;

        /// <summary>
        /// Gets the global database save semaphore.
        /// Serializes ALL database write operations across the entire application.
        /// </summary>
        /// <returns>The static database save semaphore</returns>
        public static SemaphoreSlim GetGlobalDatabaseSaveSemaphore()
        {
            return _globalDatabaseSaveSemaphore;
        }

        /// <summary>
        /// Gets the per-calculation semaphore for preventing concurrent saves of the same calculation.
        /// Creates a new semaphore if one doesn't exist for this calculation.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        /// <returns>The calculation-specific semaphore</returns>
        public static SemaphoreSlim GetSaveSemaphore(Guid calculationId)
        {
            // When threads race, GetOrAdd may run the factory more than once, but every caller
            // gets the single stored instance. After RemoveSaveTracking the next call creates a
            // fresh semaphore, while a holder of the old one still releases its own instance.
            return _perCalculationSemaphores.GetOrAdd(calculationId,
                _ => new SemaphoreSlim(1, 1));
        }

        /// <summary>
        /// Registers a save operation task for a calculation.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        /// <param name="saveTask">The task representing the save operation</param>
        public static void RegisterSaveTask(Guid calculationId, Task saveTask)
        {
            // Replaces any earlier task for the same OID; only the latest one is returned.
            _activeSaveTasks[calculationId] = saveTask;
        }

        /// <summary>
        /// Gets the active save task for a calculation.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        /// <returns>The active save task, or null if no save is in progress</returns>
        public static Task GetActiveSaveTask(Guid calculationId)
        {
            return _activeSaveTasks.TryGetValue(calculationId, out var task) ? task : null;
        }

        /// <summary>
        /// Records that the save of a calculation to the database has completed.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        public static void RecordSaveCompleted(Guid calculationId)
        {
            // Stays true until RemoveSaveTracking; nothing sets it back to false.
            _completedSaves[calculationId] = true;
        }

        /// <summary>
        /// Checks whether the save of a calculation to the database has completed.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        public static bool WasSaveCompleted(Guid calculationId)
        {
            // Returns false for an OID with no record.
            return _completedSaves.TryGetValue(calculationId, out var completed) && completed;
        }

        /// <summary>
        /// Registers the task running a generic calculation.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        /// <param name="task">The task running the calculation</param>
        public static void RegisterGenericCalculationTask(Guid calculationId, Task task)
        {
            _genericCalculationTasks[calculationId] = task;
        }

        /// <summary>
        /// Removes the task running a generic calculation.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        public static void UnregisterGenericCalculationTask(Guid calculationId)
        {
            _genericCalculationTasks.TryRemove(calculationId, out _);
        }

        /// <summary>
        /// Increments the active save counter and returns whether toolbar should be disabled.
        /// Called when a save operation begins.
        /// </summary>
        public static bool IncrementActiveSaveCount()
        {
            // Returns true only for the 0 to 1 transition, the one save that disables the toolbar.
            // Example: going from 0 to 1 gives true, and going from 1 to 2 gives false.
            int newCount = Interlocked.Increment(ref _activeSaves);
            return newCount == 1;
        }

        /// <summary>
        /// Decrements the active save counter and returns whether toolbar should be enabled.
        /// Called when a save operation completes.
        /// </summary>
        public static bool DecrementActiveSaveCount()
        {
            // Returns true whenever the new count is zero or below, e.g. 1 to 0.
            int newCount = Interlocked.Decrement(ref _activeSaves);
            return newCount <= 0;
        }

        /// <summary>
        /// Checks if toolbar should be enabled based on current save operation count and database write state.
        /// Toolbar should only be enabled when BOTH save count is 0 AND database writes are finished.
        /// This prevents the critical race condition where toolbar is enabled while database is still being written.
        /// </summary>
        /// <returns>True if toolbar should be enabled</returns>
        public static bool ShouldEnableToolbar()
        {
            // The two volatile reads are not one atomic snapshot, so a counter can change between
            // them.
            int saveCount = Volatile.Read(ref _activeSaves);
            int writeCount = Volatile.Read(ref _activeDatabaseWrites);
            return saveCount == 0 && writeCount == 0;
        }

        /// <summary>
        /// Gets the current number of active operations (saves + database writes) 
        /// </summary>
        public static int GetActiveSaveCount()
        {
            // Returns saves plus database writes. Example: one save and one write give 2.
            return Volatile.Read(ref _activeSaves) + Volatile.Read(ref _activeDatabaseWrites);
        }

        /// <summary>
        /// Resets the active save counter to 0. Used by defensive timeout mechanism
        /// to recover from stuck operations. Should only be called as a last resort.
        /// </summary>
        public static void ResetActiveSaveCount()
        {
            // Clears only the save counter; database writes remain counted.
            Interlocked.Exchange(ref _activeSaves, 0);
        }



        /// <summary>
        /// Increments the active database write counter to track actual database lock contention.
        /// Called before acquiring global database lock.
        /// </summary>
        public static void IncrementDatabaseWriteCount()
        {
            // Paired with DecrementDatabaseWriteCount in a finally in
            // SaveCalculationToDatabaseSync.
            Interlocked.Increment(ref _activeDatabaseWrites);
        }

        /// <summary>
        /// Decrements the active database write counter when database write completes.
        /// Called after releasing global database lock.
        /// </summary>
        public static void DecrementDatabaseWriteCount()
        {
            Interlocked.Decrement(ref _activeDatabaseWrites);
        }

        /// <summary>
        /// Gets the current database write count.
        /// </summary>
        public static int GetActiveDatabaseWriteCount()
        {
            return Volatile.Read(ref _activeDatabaseWrites);
        }

        /// <summary>
        /// Maximum number of retry attempts for save operations when file is locked.
        /// </summary>
        public const int MaxSaveRetries = 10; // 1 second total

        /// <summary>
        /// Delay in milliseconds between retry attempts for save operations.
        /// </summary>
        public const int SaveRetryDelayMs = 100;

        /// <summary>
        /// Removes the save tracking for a calculation.
        /// Called when a calculation is closed,
        /// allowing immediate reopen without waiting for timeout.
        /// </summary>
        /// <param name="calculationId">The OID of the calculation</param>
        public static void RemoveSaveTracking(Guid calculationId)
        {
            // Drops the task, the semaphore and the completed flag for one OID, so the next open
            // starts with no recorded save.
            _activeSaveTasks.TryRemove(calculationId, out _);
            _perCalculationSemaphores.TryRemove(calculationId, out _);
            _completedSaves.TryRemove(calculationId, out _);
        }
    }
}
