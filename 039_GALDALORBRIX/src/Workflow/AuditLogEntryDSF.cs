using System;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow {
    ///<summary>
    ///AuditLogEntryDSF is a singleton class containing methods that operate on typed instances of <see cref="DSWorkflow.CAuditLogEntry"/>.
    ///This DSF class uses the <see cref="WFDSFUtility"/> class.
    ///</summary>
    public static class AuditLogEntryDSF {
        ///<summary>
        ///Validates an instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="auditLogEntry">The instance to validate.</param>
        ///<exception cref="InvalidModelException">Thrown when the validation fails.</exception>
        public static void Validate(DSWorkflow.CAuditLogEntry auditLogEntry) {
            BxAssert.Assert(auditLogEntry != null, "auditLogEntry == null");
            WFDSFUtility.AssertValidModel(!auditLogEntry.C_OID.Equals(Guid.Empty), auditLogEntry.C_OID,
              "Cannot have an empty C_OID");
        }

        ///<summary>
        ///Set the default values of the attributes for an instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="auditLogEntry">The instance which attributes should be set to default.</param>
        ///<seealso cref="SetAttributes"/>
        public static void SetAttributesToDefault(DSWorkflow.CAuditLogEntry auditLogEntry) {
            // The registration date is local time, as in LogEvent.
            auditLogEntry.mDBRegistrationDate = DateTime.Now;
            auditLogEntry.mActivityAlias = string.Empty;
            auditLogEntry.mActivityName = string.Empty;
            auditLogEntry.mLoggedByName = string.Empty;
            auditLogEntry.mLoggedById = string.Empty;
            auditLogEntry.mOperation = string.Empty;
            auditLogEntry.mExecutionState = 0;
            auditLogEntry.mDescription = string.Empty;
        }

        /// <summary>
        /// Sets the attributes for a <see cref="DSWorkflow.CAuditLogEntry"/> instance.
        /// </summary>
        /// <remarks>
        /// All non-null columns must be set, i.e. the attributes "DBRegistrationDate", "activityAlias", "activityName", "loggedByName", "loggedById", "operation", "executionState", "description".
        /// </remarks>
        /// <param name="dr">The instance for which attributes to set.</param>
        /// <param name="DBRegistrationDate">The value to set the DBRegistrationDate attribute to.</param>
        /// <param name="activityAlias">The value to set the activityAlias attribute to.</param>
        /// <param name="activityName">The value to set the activityName attribute to.</param>
        /// <param name="loggedByName">The value to set the loggedByName attribute to.</param>
        /// <param name="loggedById">The value to set the loggedById attribute to.</param>
        /// <param name="operation">The value to set the operation attribute to.</param>
        /// <param name="executionState">The value to set the executionState attribute to.</param>
        /// <param name="description">The value to set the description attribute to.</param>
        /// <seealso cref="SetAttributesToDefault"/>
        public static void SetAttributes(DSWorkflow.CAuditLogEntry dr, DateTime DBRegistrationDate, string activityAlias, string activityName, string loggedByName, string loggedById, string operation, ExecutionStateEnum executionState, string description) {
            dr.mDBRegistrationDate = DBRegistrationDate;
            dr.mActivityAlias = activityAlias;
            dr.mActivityName = activityName;
            dr.mLoggedByName = loggedByName;
            dr.mLoggedById = loggedById;
            dr.mOperation = operation;
            dr.mExecutionState = (int)executionState;
            dr.mDescription = description;
        }

        ///<summary>
        ///Creates a new instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
        ///<returns>The new instance.</returns>
        ///<seealso cref="Create(DSWorkflow,DSWorkflow.CAuditLogEntry)"/>
        ///<seealso cref="Create(DSWorkflow,DateTime,String,String,String,String,String,ExecutionStateEnum,String,Guid,Guid)"/>
        public static DSWorkflow.CAuditLogEntry New(DSWorkflow ds) {
            DSWorkflow.CAuditLogEntry dr = ds.CAuditLogEntryTable.NewCAuditLogEntry();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = string.Empty;

            return dr;
        }

        ///<summary>
        ///Creates a new instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
        ///<param name="dr">The new instance.</param>
        ///<seealso cref="Create(DSWorkflow,DateTime,String,String,String,String,String,ExecutionStateEnum,String,Guid,Guid)"/>
        public static void Create(DSWorkflow ds, DSWorkflow.CAuditLogEntry dr) {
            AuditLogEntryDSF.Validate(dr);
            ds.CAuditLogEntryTable.AddCAuditLogEntry(dr);
        }

        ///<summary>
        ///Creates a new instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
        ///<param name="activityOID">The new instance's rActivity.</param>
        ///<param name="rootOID">The new instance's rRoot.</param>
        ///<returns>The new instance.</returns>
        ///<seealso cref="New"/>
        ///<seealso cref="Create(DSWorkflow,DSWorkflow.CAuditLogEntry)"/>
        ///<seealso cref="Create(DSWorkflow,DateTime,String,String,String,String,String,ExecutionStateEnum,String,Guid,Guid)"/>
        public static DSWorkflow.CAuditLogEntry Create(DSWorkflow ds, Guid activityOID, Guid rootOID) {
            // Only the activity and root references are set; every other attribute keeps its
            // default.
            DSWorkflow.CAuditLogEntry newAuditLogEntry = AuditLogEntryDSF.New(ds);
            newAuditLogEntry.BeginEdit();
            AuditLogEntryDSF.SetAttributesToDefault(newAuditLogEntry);
            newAuditLogEntry.rActivity = activityOID;
            newAuditLogEntry.rRoot = rootOID;
            newAuditLogEntry.EndEdit();
            AuditLogEntryDSF.Create(ds, newAuditLogEntry);
            return newAuditLogEntry;
        }

        ///<summary>
        ///Creates a new instance of <see cref="DSWorkflow.CAuditLogEntry"/>.
        ///</summary>
        ///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
        ///<param name="DBRegistrationDate">The value to set the DBRegistrationDate attribute to.</param>
        ///<param name="activityAlias">The value to set the activityAlias attribute to.</param>
        ///<param name="activityName">The value to set the activityName attribute to.</param>
        ///<param name="loggedByName">The value to set the loggedByName attribute to.</param>
        ///<param name="loggedById">The value to set the loggedById attribute to.</param>
        ///<param name="operation">The value to set the operation attribute to.</param>
        ///<param name="executionState">The value to set the executionState attribute to.</param>
        ///<param name="description">The value to set the description attribute to.</param>
        ///<param name="activityOID">The new instance's rActivity.</param>
        ///<param name="rootOID">The new instance's rRoot.</param>
        ///<returns>The new instance.</returns>
        ///<seealso cref="New"/>
        ///<seealso cref="Create(DSWorkflow,DSWorkflow.CAuditLogEntry)"/>
        ///<seealso cref="Create(DSWorkflow,Guid,Guid)"/>
        public static DSWorkflow.CAuditLogEntry Create(DSWorkflow ds, DateTime DBRegistrationDate, string activityAlias, string activityName, string loggedByName, string loggedById, string operation, ExecutionStateEnum executionState, string description, Guid activityOID, Guid rootOID) {
            DSWorkflow.CAuditLogEntry newAuditLogEntry = AuditLogEntryDSF.New(ds);
            newAuditLogEntry.BeginEdit();
            AuditLogEntryDSF.SetAttributes(newAuditLogEntry, DBRegistrationDate, activityAlias, activityName, loggedByName, loggedById, operation, executionState, description);
            newAuditLogEntry.rActivity = activityOID;
            newAuditLogEntry.rRoot = rootOID;
            newAuditLogEntry.EndEdit();
            AuditLogEntryDSF.Create(ds, newAuditLogEntry);
            return newAuditLogEntry;
        }

        public static void LogEvent(DSWorkflow.CActivity activity, string operation, string loggedByName, string loggedById, string description) {
            // Template projects are never logged. The activity must have a project info.
            if (activity.rCProjectInfo.mIsTemplate)
                return;
            if (!AuditLogEntryDSF.CheckFilter(activity, operation))
                return;
            DSWorkflow ds = activity.Table.DataSet as DSWorkflow;
            // Root activities have a null root OID and are logged with Guid.Empty as rRoot.
            Guid root = Guid.Empty;
            if (!activity.IsmRootOIDNull())
                root = activity.mRootOID;
            // The entry takes the activity's current alias, name and execution state, so later
            // edits to the activity do not change it.
            AuditLogEntryDSF.Create(ds, DateTime.Now, activity.mAlias, activity.mName,
                loggedByName, loggedById, operation, (ExecutionStateEnum)activity.mExecutionState, description,
                activity.C_OID, root);
        }

        /// <summary>
        /// Create LogEntries for all CActivity.RowState == DataRowState.Added
        /// </summary>
        public static void LogCreateActivityEvent(DSWorkflow ds, string loggedByName, string loggedById) {
            // Only rows still in the Added state are logged, so this must run before AcceptChanges
            // on the dataset.
            foreach (DSWorkflow.CActivity activity in ds.CActivityTable.Rows) {
                if (activity.RowState == DataRowState.Added)
                    AuditLogEntryDSF.LogEvent(activity, "Create", loggedByName, loggedById, string.Empty);
            }
        }

        private static bool CheckFilter(DSWorkflow.CActivity activity, string key, AuditLogFilter defaultValue) {
            // The app setting named by key selects the filter, and defaultValue is passed as the
            // fallback.
            AuditLogFilter filter =
                (AuditLogFilter)BxContext.GetEnumValueFromAppSettings(key, typeof(AuditLogFilter), defaultValue);
            // LogForRoot keeps root activities only (those with a null root OID).
            // LogForCanHaveWorkItem keeps roots plus activities that can have a work item. Any
            // other filter value suppresses the entry.
            return
                filter == AuditLogFilter.LogForAll ||
                (filter == AuditLogFilter.LogForRoot && activity.IsmRootOIDNull()) ||
                (filter == AuditLogFilter.LogForCanHaveWorkItem && (activity.IsmRootOIDNull() || activity.mCanHaveWorkItem));
        }

        private static bool CheckFilter(DSWorkflow.CActivity activity, string operation) {
            // AuditLogEnabled is a master switch that is on by default.
            if (!BxContext.GetBoolValueFromAppSettings("AuditLogEnabled", true))
                return false;
            // Operation names are compared case-insensitively. Create and the state transitions go
            // through a filter setting, and Reassign and Change due-date have plain on/off
            // settings. Any other operation is logged whenever logging is enabled.
            if (String.Compare(operation, "Create", true) == 0) {
                return AuditLogEntryDSF.CheckFilter(activity, "AuditLogCreateFilter", AuditLogFilter.LogForAll);
            } else if (String.Compare(operation, "Start", true) == 0
                || String.Compare(operation, "Complete", true) == 0
                || String.Compare(operation, "Terminate", true) == 0
                || String.Compare(operation, "Unstart", true) == 0
                || String.Compare(operation, "Suspend", true) == 0
                || String.Compare(operation, "Resume", true) == 0) {
                return AuditLogEntryDSF.CheckFilter(activity, "AuditLogTransitionFilter", AuditLogFilter.LogForAll);
            } else if (String.Compare(operation, "Reassign", true) == 0) {
                return BxContext.GetBoolValueFromAppSettings("AuditLogReassignFilter", true);
            } else if (String.Compare(operation, "Change due-date", true) == 0) {
                return BxContext.GetBoolValueFromAppSettings("AuditLogDueDateFilter", true);
            }
            return true;
        }
    }
}
