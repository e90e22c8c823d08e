using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    /// <summary>
    /// Keeps design codes in an in-memory cache that refreshes from the database at most every five
    /// minutes, and handles lookups and inserts by society, chapter and version.
    /// </summary>
    public class DesignCodeLibrary : IDesignCodeLibrary
    {
        /// <summary>
        /// Gets the complete list of design codes from the database with thread-safe caching.
        /// </summary>
        /// <remarks>
        /// The list is cached for 5 minutes to improve performance for frequent calls.
        /// Uses thread-safe caching with locking to prevent race conditions and improve performance.
        /// </remarks>
        /// <returns>A copy of the cached list of design codes, or an empty list if retrieval fails.</returns>
        private List<IDesignCode> cachedDesignCodes;
        private readonly object cacheLock = new object();
        /// <summary>
        /// MinValue makes the first read count as expired, so the first access always loads from
        /// the database.
        /// </summary>
        private DateTime lastCacheUpdate = DateTime.MinValue;
        private readonly TimeSpan cacheExpiration = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Every caller gets its own copy of the cached list, so changing the returned list never
        /// touches the cache. Any exception gives an empty list and leaves the cache as it was.
        /// </summary>
        public IList<IDesignCode> DesignCodes
        {
            get
            {
                lock (cacheLock)
                {
                    try
                    {
                        // Check if cache is still valid
                        if (cachedDesignCodes == null || 
                            DateTime.UtcNow - lastCacheUpdate > cacheExpiration)
                        {
                            // The load runs inside the lock, so concurrent readers wait for one
                            // database load instead of each running their own.
                            cachedDesignCodes = LoadDesignCodesFromDatabase();
                            lastCacheUpdate = DateTime.UtcNow;
                        }
                        // The copy is made inside the lock so no reader sees the list while
                        // another thread is replacing it.
                        return new List<IDesignCode>(cachedDesignCodes ?? new List<IDesignCode>());
                    }
                    catch (Exception ex)
                    {
                        return new List<IDesignCode>();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the complete list of design codes from the database with proper error handling.
        /// </summary>
        /// <returns>A list of IDesignCode objects.</returns>
        private List<IDesignCode> LoadDesignCodesFromDatabase()
        {
            List<IDesignCode> output = new List<IDesignCode>();

            try
            {
                // The LEFT JOIN keeps design codes whose society row is missing. Their SocietyName
                // comes back null, and the society string is then empty.
                const string Query = @"SELECT dc.ID AS DesignCodeID, dc.SocietyID AS SocietyID, dc.Chapter AS Chapter,
                                              dc.Version AS Version, s.Name AS SocietyName
                                       FROM DesignCode AS dc
                                       LEFT JOIN Society s ON dc.SocietyID = s.SocietyID;";

                using var designCodes = SqliteDataAccess.ExecuteTable(Query);
                if (designCodes?.Rows == null)
                {
                    return output;
                }

                foreach (DataRow designCode in designCodes.Rows)
                {
                    try
                    {
                        // Each row is read on its own. A bad row is skipped and the rest are still
                        // returned, so the result can be shorter than the table.
                        if (designCode == null) continue;

                        // Parse GUID safely
                        Guid id = Guid.Empty;
                        if (designCode.Table.Columns.Contains("DesignCodeID") && 
                            designCode["DesignCodeID"] != null && 
                            designCode["DesignCodeID"] != DBNull.Value)
                        {
                            // An ID that will not parse leaves Guid.Empty on the design code
                            // instead of skipping the row.
                            Guid.TryParse(designCode["DesignCodeID"].ToString(), out id);
                        }

                        // Get society name safely
                        string society = string.Empty;
                        string chapter = string.Empty;
                        string version = string.Empty;

                        if (designCode.Table.Columns.Contains("SocietyName"))
                        {
                            society = SqliteDataAccess.ReadData(designCode["SocietyName"], string.Empty);
                        }
                        if (designCode.Table.Columns.Contains("Chapter"))
                        {
                            chapter = SqliteDataAccess.ReadData(designCode["Chapter"], string.Empty);
                        }
                        if (designCode.Table.Columns.Contains("Version"))
                        {
                            version = SqliteDataAccess.ReadData(designCode["Version"], string.Empty);
                        }

                        DesignCode newDesignCode = new DesignCode(society, chapter, version)
                        {
                            DesignCodeId = id
                        };

                        output.Add(newDesignCode);
                    }
                    catch (Exception ex)
                    {
                        // Continue with other records instead of failing completely
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Return empty list on database error - don't crash the application
                // This ensures UI navigation continues to work even if database is temporarily unavailable
            }

            return output;
        }

        /// <summary>
        /// Invalidates the cached design codes, forcing a reload on next access.
        /// Should be called after any database modifications.
        /// </summary>
        private void InvalidateCache()
        {
            // Clearing the list alone is enough: the null check in DesignCodes forces a reload
            // whatever the timestamp says.
            lock (cacheLock)
            {
                cachedDesignCodes = null;
            }
        }

        /// <summary>
        /// Retrieves the GUID for a design code based on its society, chapter, and version values.
        /// </summary>
        /// <remarks>
        /// This method takes three distinct arguments and attempts to find the associated GUID.
        /// It only returns the DesignCodeID GUID on a success and returns an empty GUID on failure.
        /// A null argument is treated as empty.
        /// </remarks>
        /// <param name="society">The society for the design code.</param>
        /// <param name="chapter">The chapter for the design code.</param>
        /// <param name="version">The version for the design code.</param>
        /// <returns>
        /// A GUID representing the DesignCodeID on a success, or an empty GUID on failure.
        /// </returns>
        public Guid GetDesignCodeId(string society, string chapter, string version)
        {
            society = society ?? "";
            chapter = chapter ?? "";
            version = version ?? "";

            // All three values empty means there is nothing to look up, so the database is not
            // queried.
            if (string.IsNullOrEmpty(society) && string.IsNullOrEmpty(chapter) && string.IsNullOrEmpty(version))
            {
                return Guid.Empty;
            }

            // Society matches here are case-insensitive, like GetSocietyId. A design code with no
            // society row is matched as having an empty society.
            // Only the first matching row is used.
            const string Query = @"SELECT dc.ID AS DesignCodeID, s.SocietyID AS SocietyID, s.Name AS SocietyName,
                                          dc.Chapter AS Chapter, dc.Version AS Version
                                   FROM DesignCode AS dc
                                   LEFT JOIN Society AS s ON dc.SocietyID = s.SocietyID
                                   WHERE upper(COALESCE(s.Name, '')) = upper(@SocietyName) AND dc.Chapter = @Chapter AND dc.Version = @Version;";

            var parameters = new Dictionary<string, object>
            {
                { "@SocietyName", society },
                { "@Chapter", chapter },
                { "@Version", version }
            };

            try
            {
                using (var designCodes = SqliteDataAccess.ExecuteTable(Query, null, parameters))
                {
                    if (designCodes.Rows.Count > 0 && designCodes.Rows[0]["DesignCodeID"] != DBNull.Value)
                    {
                        // A stored ID that is not a valid GUID throws here, and the catch below
                        // turns that into Guid.Empty.
                        return new Guid(designCodes.Rows[0]["DesignCodeID"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns a list of design codes whose society matches the specified value with proper validation.
        /// </summary>
        /// <remarks>
        /// Performs a case-insensitive search. Returns an empty list if no match is found.
        /// Handles null or empty society values gracefully and filters out invalid records.
        /// </remarks>
        /// <param name="society">The society to match. Cannot be null or empty.</param>
        /// <returns>A list of IDesignCode objects that match the specified society, or an empty list if no matches are found.</returns>
        public IList<IDesignCode> SocietyChapters(string society)
        {
            // The filter runs over the cached list, so it can be up to five minutes behind the
            // database unless the cache was cleared.
            if (string.IsNullOrEmpty(society))
            {
                return new List<IDesignCode>();
            }

            try
            {
                var designCodes = DesignCodes; // Uses cached data
                if (designCodes == null || designCodes.Count == 0)
                {
                    return new List<IDesignCode>();
                }

                return designCodes
                    .Where(x => x != null && 
                           x.Society != null && 
                           x.Society.Equals(society, StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }
            catch (Exception ex)
            {
                return new List<IDesignCode>();
            }
        }

        /// <summary>
        /// Returns a list of design codes whose society and chapter match the specified values with proper validation.
        /// </summary>
        /// <remarks>
        /// Performs case-insensitive searches on both society and chapter values.
        /// Returns an empty list if no match is found or if either parameter is null/empty.
        /// Handles null or empty chapter values gracefully and filters out invalid records.
        /// </remarks>
        /// <param name="society">The society to match. Cannot be null or empty.</param>
        /// <param name="chapter">The chapter to match. Cannot be null or empty.</param>
        /// <returns>A list of IDesignCode objects that match both parameters, or an empty list if no matches are found.</returns>
        public IList<IDesignCode> ChapterVersions(string society, string chapter)
        {
            // Both society and chapter must be non-empty. Version is not filtered, so every
            // version of the chapter comes back.
            if (string.IsNullOrEmpty(society) || string.IsNullOrEmpty(chapter))
            {
                return new List<IDesignCode>();
            }

            try
            {
                var designCodes = DesignCodes; // Uses cached data
                if (designCodes == null || designCodes.Count == 0)
                {
                    return new List<IDesignCode>();
                }

                return designCodes
                    .Where(x => x != null && 
                           x.Society != null && 
                           x.Society.Equals(society, StringComparison.OrdinalIgnoreCase) && 
                           x.Chapter != null && 
                           x.Chapter.Equals(chapter, StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }
            catch (Exception ex)
            {
                return new List<IDesignCode>();
            }
        }

        /// <summary>
        /// Adds a new design code to the database with transaction and error handling.
        /// </summary>
        /// <remarks>
        /// This method inserts into the DesignCode and Society tables as necessary.
        /// If the Society does not exist, it adds a new record and uses its ID.
        /// Uses database transactions to ensure data consistency and provides consistent error handling.
        /// </remarks>
        /// <param name="society">The society of the new design code.</param>
        /// <param name="chapter">The chapter of the new design code.</param>
        /// <param name="version">The version of the new design code.</param>
        /// <returns>An IDesignCode object representing the newly created (or existing) design code.</returns>
        /// <exception cref="System.ArgumentException">Thrown when all parameters are null or empty.</exception>
        /// <exception cref="System.InvalidOperationException">Thrown when database operation fails.</exception>
        public IDesignCode AddDesignCode(string society, string chapter, string version)
        {
            society = society ?? "";
            chapter = chapter ?? "";
            version = version ?? "";

            // Only the all-empty case is rejected. Any one part may be empty, so a code such as
            // "/12/" can be stored.
            if (string.IsNullOrEmpty(society) && string.IsNullOrEmpty(chapter) && string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("At least one of society, chapter, or version must be provided.");
            }

            // Check if design code already exists
            var existingId = GetDesignCodeId(society, chapter, version);
            // The existence check runs outside the transaction. Two callers adding the same code
            // at the same time can both get past it.
            if (existingId != Guid.Empty)
            {
                return new DesignCode(society, chapter, version) { DesignCodeId = existingId };
            }

            SQLiteTransaction transaction = null;
            SQLiteConnection connection = null;
            try
            {
                transaction = SqliteDataAccess.BeginTransaction();
                connection = transaction.Connection;
                var designCodeId = Guid.NewGuid();
                var societyId = Guid.Empty;

                // Handle society if provided
                if (!string.IsNullOrEmpty(society))
                {
                    // Society lookup is case-insensitive, so "abs" reuses an existing "ABS" row
                    // instead of creating a second one.
                    societyId = GetSocietyId(society, transaction.Connection);
                    if (societyId == Guid.Empty)
                    {
                        societyId = Guid.NewGuid();
                        InsertSociety(societyId, society, transaction.Connection);
                    }
                }

                // Always insert the design code record when the design code doesn't exist.
                // This allows creating design codes with society/chapter/version where some
                // components may be empty. Use the societyId (may be Guid.Empty when no society provided).
                InsertDesignCode(designCodeId, societyId, chapter, version, transaction.Connection);

                // The cache is cleared only after the commit, so a rollback never forces a reload
                // of data that did not change.
                transaction.Commit();
                
                // Invalidate cache after successful database changes
                InvalidateCache();
                
                return new DesignCode(society, chapter, version) { DesignCodeId = designCodeId };
            }
            catch (Exception ex)
            {
                // The rollback undoes a new Society row as well, so a failure leaves no orphan
                // society behind.
                transaction?.Rollback();
                throw new InvalidOperationException($"Failed to add design code for {society}/{chapter}/{version}", ex);
            }
            finally
            {
                // The transaction and its connection are disposed here, whether or not the commit
                // succeeded.
                transaction?.Dispose();
                connection?.Dispose();
            }
        }

        private void InsertSociety(Guid societyId, string society, SQLiteConnection connection)
        {
            // OR ROLLBACK makes a constraint violation undo the whole surrounding transaction, not
            // just this one statement.
            const string Query = "INSERT OR ROLLBACK INTO Society (SocietyID, Name) VALUES (@SocietyID, @SocietyName);";

            var parameters = new Dictionary<string, object>
            {
                { "@SocietyID", societyId.ToString() },
                { "@SocietyName", society }
            };

            SqliteDataAccess.ExecuteNoQuery(Query, connection, parameters);
        }

        private void InsertDesignCode(Guid designCodeId, Guid societyId, string chapter, string version, SQLiteConnection connection)
        {
            const string Query = "INSERT OR ROLLBACK INTO DesignCode (ID, SocietyID, Chapter, Version) VALUES (@DesignCodeID, @SocietyID, @Chapter, @Version);";

            var parameters = new Dictionary<string, object>
            {
                { "@DesignCodeID", designCodeId.ToString() },
                { "@SocietyID", societyId.ToString() },
                { "@Chapter", chapter },
                { "@Version", version }
            };

            SqliteDataAccess.ExecuteNoQuery(Query, connection, parameters);
        }

        /// <summary>
        /// Without a connection this runs outside any transaction. AddDesignCode passes its
        /// transaction's connection so the lookup sees uncommitted rows.
        /// </summary>
        private Guid GetSocietyId(string society, SQLiteConnection connection = null)
        {
            if (string.IsNullOrEmpty(society))
            {
                return Guid.Empty;
            }

            const string Query = @"SELECT SocietyID AS SocietyID, Name AS SocietyName 
                                   FROM Society WHERE upper(Name) = upper(@SocietyName);";

            var parameters = new Dictionary<string, object>
            {
                { "@SocietyName", society }
            };

            try
            {
                using (var societies = SqliteDataAccess.ExecuteTable(Query, connection, parameters))
                {
                    if (societies.Rows.Count > 0 && societies.Rows[0]["SocietyID"] != DBNull.Value)
                    {
                        return new Guid(societies.Rows[0]["SocietyID"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Adds a new design code if it doesn't exist, or returns the existing one.
        /// This method provides a safer interface for design code creation.
        /// </summary>
        /// <param name="society">The society of the design code.</param>
        /// <param name="chapter">The chapter of the design code.</param>
        /// <param name="version">The version of the design code.</param>
        /// <returns>An IDesignCode object representing the existing or newly created design code.</returns>
        public IDesignCode GetOrCreateDesignCode(string society, string chapter, string version)
        {
            // When any part is missing, an unsaved DesignCode with an empty ID is returned and
            // nothing is written. This is stricter than AddDesignCode.
            if (string.IsNullOrEmpty(society) || string.IsNullOrEmpty(chapter) || string.IsNullOrEmpty(version))
            {
                return new DesignCode(society ?? "", chapter ?? "", version ?? "");
            }

            var existingId = GetDesignCodeId(society, chapter, version);
            if (existingId != Guid.Empty)
            {
                return new DesignCode(society, chapter, version) { DesignCodeId = existingId };
            }

            return AddDesignCode(society, chapter, version);
        }

        /// <summary>
        /// Gets the DesignCodeID from the database based on specified society value, chapter, and version values.
        /// </summary>
        /// <remarks>
        /// This method takes three distinct arguments and attempts to find that exact set in the database.
        /// It only returns the DesignCodeID GUID on a success and returns an empty GUID on failure.
        /// NULL arguments are transformed to empty.
        /// </remarks>
        /// <param name="society">The society for the design code.</param>
        /// <param name="chapter">The chapter for the design code.</param>
        /// <param name="version">The version for the design code.</param>
        /// <returns>
        /// Returns a GUID representing the DesignCodeID on a success, or an empty GUID on failure.
        /// </returns>
        public static Guid GetDesignCode(string society, string chapter, string version)
        {
            try
            {
                // A new instance has its own empty cache, but GetDesignCodeId never reads the
                // cache, so each call queries the database.
                var library = new DesignCodeLibrary();
                return library.GetDesignCodeId(society, chapter, version);
            }
            catch (Exception ex)
            {
                return Guid.Empty;
            }
        }
    }
}
