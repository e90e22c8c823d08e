namespace GALDALOR.BRIX.Explorer
{
    using System;
    using System.IO;
    using System.Data;
    using GALDALOR.BRIX.Basis;

    /// <summary>
    /// Migrator for old Explorer resources. Responsible for upgrading the model and updating
    /// old resources to work with the new model.
    /// </summary>
    /// <remarks>
    /// These are the model changes since 1.5.1.2:
    /// * Profile can't be a manager for other profiles. It must be associated with a single manager.
    /// * Profile now has a resource type of "module". Every profile (identified by profileTool.mName)
    ///   must have a corresponding resource tool of type "module" associated with it (using the
    ///   resourceTool.mName).
    /// * No more "single" profiles only have one root profile or else won't be loaded.
    ///   Each file containing Explorer profiles must contains one root profile, and just one.
    ///   A profile cannot be deleted so that the count of root profiles is <> 1.
    /// </remarks>
    public static class Migration
    {
        /// <summary>
        /// Migrates the specified file into the specified destination file.
        /// </summary>
        /// <param name="fileName">Source file name.</param>
        /// <param name="newFileName">Destination file name.</param>
        /// <param name="overwriteNewFile">Whether to overwrite destination file or not.</param>
        /// <param name="errorInfo">Information about possible errors.</param>
        /// <returns>True if migration successful, false if not.</returns>
        public static bool Migrate(string fileName, string newFileName, bool overwriteNewFile, out string errorInfo)
        {
            errorInfo = null;
            try
            {
                // The source file is copied first and only the copy is migrated, so the original
                // file is never rewritten. The copy fails if the destination already exists and
                // overwriteNewFile is false.
                File.Copy(fileName, newFileName, overwriteNewFile);
            }
            catch (Exception ex)
            {
                errorInfo = "Error creating destination file: " + ex.Message;
                return false;
            }
            return Migration.Migrate(newFileName, out errorInfo);
        }

        /// <summary>
        /// Whether the specified dataset needs migration or not.
        /// </summary>
        /// <remarks>Currently hardcoded to return false.</remarks>
        /// <param name="ds">Explorer data set.</param>
        /// <returns>True if migration needed.</returns>
        public static bool NeedsMigration(ExplorerDataSet ds)
        {
            return false;
        }

        /// <summary>
        /// Migrates the specified file.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="errorInfo">Information about possible errors.</param>
        /// <returns>True if migration successful, false if not.</returns>
        public static bool Migrate(string fileName, out string errorInfo)
        {
            // Step 1: Load data set
            ExplorerDataSet ds = new ExplorerDataSet();
            System.Data.DataSet untypedDs = new DataSet();
            // Constraints are turned off while loading, because old files may not satisfy the
            // current schema until they are migrated. They are turned back on in the constraint
            // check step.
            ds.EnforceConstraints = false;
            try
            {
                // Old way with variable namespace
                ds.ReadXml(fileName, XmlReadMode.IgnoreSchema);
                // If no profile rows are found, the file is assumed to use a different namespace,
                // so it is read again into a fresh data set.
                if (ds.CProfileTable.Rows.Count == 0)
                {
                    // New way with fixed namespace, might be an even older schema
                    string oldNamespace = ds.Namespace;
                    ds = new ExplorerDataSet();
                    ds.EnforceConstraints = false;
                    // The empty namespace lets the typed data set read elements regardless of the
                    // namespace stored in the file.
                    ds.Namespace = ""; // Chosen because engine thinks this is not set by user
                    // After this second read, the namespace is restored so the file is written
                    // back under the data set's own namespace.
                    ds.ReadXml(fileName, XmlReadMode.IgnoreSchema);

                    // We need to have default namespace set to correct one
                    ds.Namespace = oldNamespace;
                }

                // Load into untyped dataset
                untypedDs.ReadXml(fileName, XmlReadMode.InferSchema);
            }
            catch (Exception setEx)
            {
                errorInfo = "Was not able to load the dataset. Error: " + setEx.Message;
                return false;
            }

            // Step 2: Update schema
            try
            {
                Migration.MigrateSchema(ds, untypedDs);
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to migrate the schema. Error: " + ex.Message;
                return false;
            }

            // Step 3: Update data
            try
            {
                Migration.MigrateData(ds, untypedDs);
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to migrate the data. Error: " + ex.Message;
                return false;
            }

            // Step 6: Check constraints
            try
            {
                // Changes are accepted before constraints are enforced. Turning EnforceConstraints
                // back on throws if any key, unique or foreign key rule is violated.
                ds.AcceptChanges();
                ds.EnforceConstraints = true;
            }
            catch (Exception exConv)
            {
                errorInfo = "Was not able to convert. Error: " + exConv.Message;
                // The rows that have errors are collected, but only errorInfo is reported to the
                // caller.
                DataRow[] rows = DSFUtility.GetRowsWithErrors(ds);
                return false;
            }

            // Step 7: Write file
            try
            {
                // The migrated data overwrites the file it was read from.
                ds.WriteXml(fileName);
            }
            catch (Exception ex)
            {
                errorInfo = "Error writing file: " + fileName + ". Error: " + ex.Message;
                return false;
            }
            
            // On success errorInfo is an empty string, not null.
            errorInfo = String.Empty;
            return true;
        }

        /// <summary>
        /// Finds the row with the specified C_OID from the specified table.
        /// </summary>
        /// <param name="dt">Untyped table to search in.</param>
        /// <param name="C_OID">Object identifier to search for.</param>
        /// <returns>The row if found, null otherwise.</returns>
        private static DataRow FindRow(DataTable dt, Guid C_OID)
        {
            if (dt == null) return null;
            string cOID = C_OID.ToString();
            foreach (DataRow dr in dt.Rows)
            {
                // This cast assumes the column was inferred as a string, which is the case for an
                // untyped read with InferSchema.
                if ((string)dr["C_OID"] == cOID) return dr;
            }
            return null;
        }

        /// <summary>
        /// Returns the value of column if the specified column exists and if it's not null.
        /// Otherwise returns defaultValue. If value can't be converted to the type of
        /// defaultValue an exception is thrown, eg. if you specify a default value of
        /// true, but the original value in dr is "test".
        /// </summary>
        /// <param name="dr">The data row.</param>
        /// <param name="columnName">The column to fetch.</param>
        /// <param name="defaultValue">The default value returned if column doesn't exist or is null.</param>
        /// <returns></returns>
        private static object ValueIfPresentOrDefault(DataRow dr, string columnName, object defaultValue)
        {
            // A null row, a missing column or a DBNull value all fall back to defaultValue. The
            // default must not be null, because its runtime type picks the conversion.
            if (dr != null && dr.Table.Columns.Contains(columnName) && !dr.IsNull(columnName))
            {
                Type t = defaultValue.GetType();
                // Guid is handled separately because ChangeType cannot turn a string into a Guid.
                if (t == typeof(Guid)) return new Guid((string)dr[columnName]);
                return System.Convert.ChangeType(dr[columnName], defaultValue.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            }
            return defaultValue;
        }

        /// <summary>
        /// Migrates the specified schema.
        /// </summary>
        /// <remarks>
        /// Currently: new fields.
        /// </remarks>
        /// <param name="ds">Old-style typed data set.</param>
        /// <param name="untypedDs">Old-style untyped data set.</param>
        private static void MigrateSchema(ExplorerDataSet ds, DataSet untypedDs)
        {
            DataTable profilesUntyped = untypedDs.Tables["CProfile"];

            // Update columns (step by step)
            foreach (ExplorerDataSet.CProfileTool pt in ds.CProfileToolTable)
            {
                // Rows from files that predate the mHelpUrl column get an empty string instead of
                // null.
                if (pt.IsNull("mHelpUrl")) pt.mHelpUrl = string.Empty;
            }

            foreach (ExplorerDataSet.CResourceTool rt in ds.CResourceToolTable)
            {
                if (rt.IsNull("mHelpUrl")) rt.mHelpUrl = string.Empty;
            }
        }

        /// <summary>
        /// Migrates the specified data set.
        /// </summary>
        /// <param name="ds">Old-style typed data set.</param>
        /// <param name="untypedDs">Old-style untyped data set.</param>
        private static void MigrateData(ExplorerDataSet ds, DataSet untypedDs)
        {
        }
    }
}
