/*
 * Upgrades a workflow dataset stored as XML, in place. Migrate(fileName) loads the file into a
 * DSWorkflow with constraints off and runs MigrateSchema, which gives null columns in project and
 * activity rows a default value. It then runs MigrateData, which turns DateTime.MinValue or
 * SqlDateTime.MinValue due and completion times into nulls, re-enables constraints and writes the
 * result back over the same file. The copy overload duplicates the source first, so only the new
 * file changes. Each stage catches its own exception and returns false, with a stage-specific
 * message in errorInfo.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow
{
    /// <summary>
    /// Static class that can migrate between object models of different versions.
    /// </summary>
    public static class Migration
    {
        /// <summary>
        /// Copies fileName to newFileName and then migrates the copy in place, so the source file
        /// is never rewritten. With overwriteNewFile false, an existing destination makes the copy
        /// fail and the method returns false before any migration.
        /// </summary>
        public static bool Migrate(string fileName, string newFileName, bool overwriteNewFile, out string errorInfo)
        {
            errorInfo = null;
            try
            {
                System.IO.File.Copy(fileName, newFileName, overwriteNewFile);
            }
            catch (Exception ex)
            {
                errorInfo = "Error creating destination file: " + ex.Message;
                return false;
            }

            // errorInfo is assigned again by the single-file overload, which does the actual load,
            // migrate and save.
            return Migrate(newFileName, out errorInfo);
        }

        /// <summary>
        /// Returns true as soon as any activity has a non-null mDueDate or mLastCompletedTime equal
        /// to DateTime.MinValue or SqlDateTime.MinValue, the same test MigrateData uses. Null
        /// columns that MigrateSchema would fill are not considered, so false does not mean the
        /// schema step would change nothing. An empty activity table gives false.
        /// </summary>
        public static bool NeedsMigration(DSWorkflow ds)
        {
            foreach (DSWorkflow.CActivity activityDR in ds.CActivityTable)
            {
                if (!activityDR.IsmDueDateNull())
                {
                    if (activityDR.mDueDate == DateTime.MinValue || 
                        activityDR.mDueDate == (DateTime) SqlDateTime.MinValue)
                        return true;
                }

                if (!activityDR.IsmLastCompletedTimeNull())
                {
                    if (activityDR.mLastCompletedTime == DateTime.MinValue || 
                        activityDR.mLastCompletedTime == (DateTime) SqlDateTime.MinValue)
                        return true;
                }

                
            }
            
            return false;
        }

        /// <summary>
        /// Migrate a file, which is located at disk, to next version..
        /// This will also do datamigration, transfer from obsolete tables,
        /// and obsolete columns.
        /// </summary>
        public static bool Migrate(string fileName, out string errorInfo)
        {
            errorInfo = null;

            DSWorkflow ds = new DSWorkflow();

            // Constraints stay off while reading and fixing up, so rows with nulls or dangling
            // references can be loaded and repaired before anything checks them.
            ds.EnforceConstraints = false;

            string savedNamespace;
            try
            {
                // IgnoreSchema keeps the typed DSWorkflow schema and drops any data that does not
                // match its tables and columns.
                ds.ReadXml(fileName, System.Data.XmlReadMode.IgnoreSchema);
                if (ds.CActivityTable.Rows.Count == 0) //NB miss table on namespace change
                {
                    // The namespace is kept so that the second read, done with an empty namespace,
                    // can match elements written without one, while the written file still carries
                    // the original namespace.
                    savedNamespace = ds.Namespace;
                    ds = new DSWorkflow();
                    ds.EnforceConstraints = false;
                    ds.Namespace = string.Empty;
                    ds.ReadXml(fileName, System.Data.XmlReadMode.IgnoreSchema);
                    ds.Namespace = savedNamespace;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to load the dataset. Error: " + ex.Message;
                return false;
            }


            try
            {
                MigrateSchema(ds);
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to migrate the schema. Error: " + ex.Message;
                return false;
            }

            try
            {
                MigrateData(ds);
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to migrate the data. Error: " + ex.Message;
                return false;
            }

            try
            {
                // AcceptChanges commits the migration edits as the current row state. Setting
                // EnforceConstraints to true then checks every constraint and throws if any row
                // violates one, which is reported as a conversion error.
                ds.AcceptChanges(); // added to ensure constraits are ok..
                ds.EnforceConstraints = true;
            }
            catch (Exception ex)
            {
                errorInfo = "Was not able to convert. Error: " + ex.Message;
                return false;
            }

            try
            {
                // Overwrites the input file with the migrated data.
                ds.WriteXml(fileName);
            }
            catch (Exception ex)
            {
                errorInfo = "Error writing file: " + fileName + ". Error: " + ex.Message;
                return false;
            }

            return true;
        }

        private static void MigrateSchema(DSWorkflow ds)
        {
            foreach (DataTable dt in ds.Tables)
            {
                string tableName = dt.TableName;
            }

            #region Section for migrating schema changes

            // Migrate schema from old model version..

            foreach (DSWorkflow.CProjectInfo doc in ds.CProjectInfoTable)
            {
                // Each check fills a null column with a default and leaves existing values alone:
                // the current time for mCreatedDate, empty strings for text, 0 for
                // mExecutionState, Guid.Empty for mRootActivityOID and false for mOnHold.
                if (doc.IsNull("mCreatedDate"))
                    doc.mCreatedDate = DateTime.Now;
                if (doc.IsNull("mNote"))
                    doc.mNote = String.Empty;
                if (doc.IsNull("mExecutionState"))
                    doc.mExecutionState = 0;
                if (doc.IsNull("mRootActivityOID"))
                    doc.mRootActivityOID = Guid.Empty;
                if (doc.IsNull("mOnHold"))
                    doc.mOnHold = false;
                if (doc.IsNull("mOnHoldNote"))
                    doc.mOnHoldNote = String.Empty;
                if (doc.IsNull("mSentFromId"))
                    doc.mSentFromId = String.Empty;
                if (doc.IsNull("mSentFromName"))
                    doc.mSentFromName = String.Empty;
            }

            foreach (DSWorkflow.CActivity doc in ds.CActivityTable)
            {
                // Null web tool columns on activities become empty strings, so the typed property
                // getters can read them without a null error.
                if (doc.IsNull("mWebTool"))
                    doc.mWebTool = String.Empty;
                if (doc.IsNull("mWebConfig"))
                    doc.mWebConfig = String.Empty;
                if (doc.IsNull("mWebHelpTool"))
                    doc.mWebHelpTool = String.Empty;
            }

            #endregion
        }

        /// <summary>
        /// Replaces a DateTime.MinValue or SqlDateTime.MinValue in mDueDate or mLastCompletedTime
        /// with a database null. For example, an mDueDate of DateTime.MinValue becomes null, and
        /// NeedsMigration then reports false for that row.
        /// </summary>
        private static void MigrateData(DSWorkflow ds)
        {
            #region Section for migrating date time values

            foreach (DSWorkflow.CActivity activityDR in ds.CActivityTable)
            {
                if (!activityDR.IsmDueDateNull())
                {
                    if (activityDR.mDueDate == DateTime.MinValue ||
                    activityDR.mDueDate == (DateTime)SqlDateTime.MinValue)
                        activityDR.SetmDueDateNull();
                }

                if (!activityDR.IsmLastCompletedTimeNull())
                {
                    if (activityDR.mLastCompletedTime == DateTime.MinValue ||
                    activityDR.mLastCompletedTime == (DateTime)SqlDateTime.MinValue)
                        activityDR.SetmLastCompletedTimeNull();
                }
            }

            #endregion
        }
    }
}
