/*
 * Maps accountability records between the CAccountability table of a typed DataSet and
 * Accountability objects. Loading copies the scalar columns, resolves the commissioner, the
 * responsible party and the type through other mappers in the registry, and attaches collection
 * loaders for task references, operating scopes, recordings, recording details and
 * non-conformities; none of these collections reads rows until it runs its loader. Saving writes
 * the columns back and rewrites the recording and recording-detail association rows only for
 * collections that were loaded. The nested ReferredTasksLoader adds an optional status-filtered
 * fill to the generic loader.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class AccountabilityMapper : Mapper, IAccountabilityFinder
    {
        /// <summary>
        /// Save in this class stores the TypeCode of a party's mapper beside the party's oid, so
        /// that FindByTypeCode can choose the matching mapper when the row is loaded again.
        /// </summary>
        public const string TYPE_CODE = "a";
        public override string TypeCode => TYPE_CODE;

        public AccountabilityMapper(AccountabilityDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
        }

        private AccountabilityDataSetHolder AccountabilityDataSetHolder => (AccountabilityDataSetHolder)DataSetHolder;

        protected override DataTable Table => AccountabilityDataSetHolder.AccountabilityData.CAccountabilityTable;

        #region Find overrides

        public Accountability Find(Guid oid)
        {
            return (Accountability)AbstractFind(oid);
        }

        /// <summary>
        /// The first call fills the whole accountability table with Guid.Empty as the reference
        /// key; later calls only walk rows already present and resolve each one by its C_OID.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> resultingAccountabilityList = new ItemList<IBusinessObject>();
            if (!AccountabilityDataSetHolder.Filled)
                AccountabilityDataSetHolder.FillFromReference("CAccountability", "SPXBMR_Accountabilities", Guid.Empty, false);

            foreach (DataRow accountabilityRow in Table.Rows)
            {
                resultingAccountabilityList.Add(Find((Guid)accountabilityRow["C_OID"]));
            }
            return resultingAccountabilityList;
        }

        #endregion

        #region Load overrides
        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new Accountability(oid, MapperRegistry.UnitOfWork);
        }

        /// <summary>
        /// The row is cast to the typed CAccountability row, so it must come from that table.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            Accountability accountability = (Accountability)obj;
            AccountabilityData.CAccountability accountabilityRow = (AccountabilityData.CAccountability)row;

            accountability.Name = accountabilityRow.mName;
            // A null description becomes an empty string, so Description is never left null after
            // a load.
            if(!accountabilityRow.IsmDescriptionNull())
                accountability.Description = accountabilityRow.mDescription;
            else
                accountability.Description = "";

            // The commissioner is optional: with no commissioner oid the property is not touched.
            // Without a stored type code, the plain party Find is used; with one, the lookup goes
            // through the mapper for that code.
            if (!accountabilityRow.IsrCommisionerNull())
                if (accountabilityRow.IsmCommisioner_TypeCodeNull())
                    accountability.Commisioner = MapperRegistry.Party().Find(accountabilityRow.rCommisioner);
                else
                    accountability.Commisioner = MapperRegistry.Party().FindByTypeCode(accountabilityRow.rCommisioner, accountabilityRow.mCommisioner_TypeCode);

            // The responsible party is always resolved, with no null check on its oid, using the
            // same type-code rule as the commissioner.
            if (accountabilityRow.IsmResponsible_TypeCodeNull())
                accountability.Responsible = MapperRegistry.Party().Find(accountabilityRow.rResponsible);
            else
                accountability.Responsible = MapperRegistry.Party().FindByTypeCode(accountabilityRow.rResponsible, accountabilityRow.mResponsible_TypeCode);

            TimeWindow period;
            // An open-ended period is given DateTime.MaxValue as its end, and Save writes MaxValue
            // back as a null end date, so the value round-trips.
            if (!accountabilityRow.IsmEndedOnNull())
            {
                period = new TimeWindow(accountabilityRow.mStartedOn, accountabilityRow.mEndedOn);
                accountability.TimePeriod = period;
            }
            else
            {
                period = new TimeWindow(accountabilityRow.mStartedOn, DateTime.MaxValue);
                accountability.TimePeriod = period;
            }

            // The steps below only configure loaders and attach them to the collections; no
            // related rows are read here.
            accountability.Type = MapperRegistry.AccountabilityType().Find(accountabilityRow.rType);
            LoadReferredTasks(accountability);
            LoadActiveReferredTasks(accountability);

            LoadOperatingScopes(accountability);
            LoadOperatingScopesDeep(accountability);

            LoadRecordings(accountability);
            LoadRecordingDetails(accountability);
            LoadNonConformities(accountability);
        }

        protected class ReferredTasksLoader : CollectionLoader<Accountability.TaskReference>
        {
            public ReferredTasksLoader(TaskReferenceMapper mapper, ICache cache) : base(mapper, cache)
            {
            }

            protected override void RippleLoad(object parameters, bool isThreadSafe, bool loadFromDB)
            {
                // The task table is filled only once per holder (while Filled is false), and only
                // when all three target settings are present and the list allows database loads.
                if (TargetMapper != null && TargetStoredProcedure != null && TargetTableName != null &&
                    TargetMapper.DataSetHolder.Filled == false && loadFromDB)
                {
                    if (parameters != null)
                    {
                        // parameters must be a string here, because the cast throws for any other
                        // type.
                        string taskState = (string)parameters;
                        IDataParameter param = TargetMapper.DataSetHolder.GetParameter("@mFilter", "VarChar", 400);
                        TargetMapper.DataSetHolder.FillFromReference(TargetTableName, TargetStoredProcedure, Reference, new IDataParameter[] { param }, isThreadSafe);
                    }
                    else
                        TargetMapper.DataSetHolder.FillFromReference(TargetTableName, TargetStoredProcedure, Reference, isThreadSafe);
                }
            }

            protected override DataRow[] FindRowsInDataSet(bool isThreadSafe, bool loadFromDB, object parameters)
            {
                if (StoredProcedure != null && loadFromDB)
                {
                    if (parameters != null)
                    {
                        string taskState = (string)parameters;
                        IDataParameter param = sourceDataSetHolder.GetParameter("@mFilter", "VarChar", 400);
                        sourceDataSetHolder.FillFromReference(TableName, StoredProcedure, Reference, new IDataParameter[] { param }, isThreadSafe);
                        // Example: a status of Done gives the filter mStatus <> 'Done'. This
                        // replaces any Filter set by the caller, such as the active-only filter,
                        // and it stays in place for later loads through this loader.
                        Filter = $"mStatus <> '{taskState}'";
                    }
                    else
                        sourceDataSetHolder.FillFromReference(TableName, StoredProcedure, Reference, isThreadSafe);
                }
                // Runs whether or not a fill happened, so a list with LoadFromDB off reads only
                // rows already in the DataSet.
                DataTable table = sourceDataSetHolder.DataSet.Tables[TableName];
                return sourceDataSetHolder.FindRowsInDataSet(table, Filter, CollectionSort, Reference, Cache);
            }
        }

        /// <summary>
        /// Reads task-reference rows from the task–accountability association table for this
        /// accountability, after filling the task mapper's CTask table. The same loader serves as
        /// both the normal loader and the deep loader of the collection.
        /// </summary>
        public void LoadReferredTasks(Accountability accountability)
        {
            CollectionLoader<Accountability.TaskReference> loader = new ReferredTasksLoader(MapperRegistry.TaskReference(), Cache);
            loader.StoredProcedure = "SPXBMR_Accountability_task";
            loader.Reference = accountability.Oid;
            loader.Table = AccountabilityDataSetHolder.AccountabilityData.RTask_accountabilityTable;
            loader.CollectionSort = "rAccountability";
            loader.TargetMapper = MapperRegistry.TaskCore();
            loader.TargetTableName = "CTask";
            loader.TargetStoredProcedure = "SPXBMR_TasksByAccountability";
            loader.Attach(accountability.TaskReferences);
            loader.AttachDeep(accountability.TaskReferences);
        }

        /// <summary>
        /// The same setup as LoadReferredTasks, but with the active-task procedures and the filter
        /// mActive = 1, feeding the separate ActiveTaskReferences collection.
        /// </summary>
        public void LoadActiveReferredTasks(Accountability accountability)
        {
            CollectionLoader<Accountability.TaskReference> loader = new ReferredTasksLoader(MapperRegistry.TaskReference(), Cache);
            loader.StoredProcedure = "SPXBMR_Accountability_ActiveTask";
            loader.Reference = accountability.Oid;
            loader.Table = AccountabilityDataSetHolder.AccountabilityData.RTask_accountabilityTable;
            loader.Filter = "mActive = 1";
            loader.CollectionSort = "rAccountability";
            loader.TargetMapper = MapperRegistry.TaskCore();
            loader.TargetTableName = "CTask";
            loader.TargetStoredProcedure = "SPXBMR_ActiveTasksByAccountability";
            loader.Attach(accountability.ActiveTaskReferences);
            loader.AttachDeep(accountability.ActiveTaskReferences);
        }

        /// <summary>
        /// Uses the same recording–accountability table as LoadRecordings but a different pair of
        /// procedures, so both collections draw their rows from one table.
        /// </summary>
        public void LoadNonConformities(Accountability accountability)
        {

            AssociationTableLoader<IRecording> loader =
                new AssociationTableLoader<IRecording>(DataSetHolder, MapperRegistry.RecordingCore(), Cache);

            loader.Table = AccountabilityDataSetHolder.AccountabilityData.RRecording_accountability;
            loader.StoredProcedure = "SPXBMR_NonConformity_accountability";
            loader.TargetStoredProcedure = "SPXBMR_NonConformity_accountability2";
            loader.TargetTableName = "CRecording";
            loader.Reference = accountability.Oid;
            loader.CollectionSort = "rAccountability";

            loader.Attach(accountability.NonConformities);
        }

        protected override void LoadRecordings(BusinessObject obj)
        {
            // obj must be an Accountability; any other type gives null and fails on the first
            // member access.
            Accountability accountability = obj as Accountability;

            AssociationTableLoader<IRecording> loader =
                new AssociationTableLoader<IRecording>(DataSetHolder, MapperRegistry.RecordingCore(), Cache);

            loader.Table = AccountabilityDataSetHolder.AccountabilityData.RRecording_accountability;
            loader.StoredProcedure = "SPXBMR_Recording_accountability";
            loader.TargetStoredProcedure = "SPXBMR_Recording_accountability2";
            loader.TargetTableName = "CRecording";
            loader.Reference = accountability.Oid;
            loader.CollectionSort = "rAccountability";

            loader.Attach(accountability.Recordings);
        }

        public void LoadRecordingDetails(Accountability accountability)
        {
            AssociationTableLoader<IRecording> loader =
                new AssociationTableLoader<IRecording>(DataSetHolder, MapperRegistry.RecordingCore(), Cache);

            loader.Table = AccountabilityDataSetHolder.AccountabilityData.RRecordingDetail_accountability;
            loader.StoredProcedure = "SPXBMR_RecordingDetail_accountability";
            loader.TargetStoredProcedure = "SPXBMR_RecordingDetail_accountability2";
            loader.TargetTableName = "CRecording";
            loader.Reference = accountability.Oid;
            loader.CollectionSort = "rAccountability";

            loader.Attach(accountability.RecordingDetails);
        }

        /// <summary>
        /// The normal loader fills only the operating-scope table. LoadOperatingScopesDeep attaches
        /// a second loader to the same collection that also fills the item table.
        /// </summary>
        public void LoadOperatingScopes(Accountability accountability)
        {
            CollectionLoader<OperatingScope> loader = new CollectionLoader<OperatingScope>(MapperRegistry.OperatingScope(), Cache);

            loader.StoredProcedure = "SPXBMR_OperatingScopeByAccountability";
            loader.Reference = accountability.Oid;
            loader.Table = MapperRegistry.OperatingScope().OperatingScopeDataSetHolder.OperatingScopeData.COperatingScopeTable;
            loader.CollectionSort = "rAccountability";

            loader.Attach(accountability.OperatingScopes);
        }

        public void LoadOperatingScopesDeep(Accountability accountability)
        {
            CollectionLoader<OperatingScope> loader = new CollectionLoader<OperatingScope>(MapperRegistry.OperatingScope(), Cache);
            loader.StoredProcedure = "SPXBMR_OperatingScopeByAccountability";
            loader.Reference = accountability.Oid;
            loader.Table = MapperRegistry.OperatingScope().OperatingScopeDataSetHolder.OperatingScopeData.COperatingScopeTable;
            loader.CollectionSort = "rAccountability";
            loader.TargetStoredProcedure = "SPXBMR_OperatingScopeItemByAccountability";
            loader.TargetMapper = MapperRegistry.Item();
            loader.TargetTableName = "CItem";
            loader.AttachDeep(accountability.OperatingScopes);
        }

        #endregion

        /// <summary>
        /// The base Save runs first, and then this class writes its own columns into the same row.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
        {
            base.Save(obj, row);
            Accountability accountability = (Accountability)obj;
            AccountabilityData.CAccountability accountabilityRow = (AccountabilityData.CAccountability)row;

            accountabilityRow.mName = accountability.Name;
            accountabilityRow.mDescription = accountability.Description;

            // A StartTime of DateTime.MinValue counts as unset and is stored as the current time.
            if (accountability.StartTime != DateTime.MinValue)
                accountabilityRow.mStartedOn = accountability.StartTime;
            else
                accountabilityRow.mStartedOn = DateTime.Now;
            // Both MinValue and MaxValue are stored as a null end date, which matches the
            // open-ended period that DoLoad builds.
            if (accountability.EndTime != DateTime.MinValue && accountability.EndTime != DateTime.MaxValue)
                accountabilityRow.mEndedOn = accountability.EndTime;
            else
                accountabilityRow.SetmEndedOnNull();

            // Responsible and Type must be set, because their Oid values are read without a null
            // check.
            accountabilityRow.rResponsible = accountability.Responsible.Oid;
            accountabilityRow.mResponsible_TypeCode = MapperRegistry.Party().MapperFor(accountability.Responsible).TypeCode;
            if (accountability.Commisioner != null)
            {
                accountabilityRow.rCommisioner = accountability.Commisioner.Oid;
                accountabilityRow.mCommisioner_TypeCode = MapperRegistry.Party().MapperFor(accountability.Commisioner).TypeCode;
            }
            else
            {
                accountabilityRow.SetrCommisionerNull();
                accountabilityRow.SetmCommisioner_TypeCodeNull();
            }
            accountabilityRow.rType = accountability.Type.Oid;

            // The association rows are rewritten only for loaded collections. Rewriting from a
            // collection that was never loaded would replace the stored rows with whatever the
            // collection holds in memory.
            if (accountability.Recordings.IsLoaded)
            {
                DeleteRecordings(accountability);
                AddRecordings(accountability);
            }

            if (accountability.RecordingDetails.IsLoaded)
            {
                DeleteRecordingDetails(accountability);
                AddRecordingDetails(accountability);
            }
        }

        #region Helper methods for Recordings
        /// <summary>
        /// Row.Delete marks existing rows as deleted, or removes rows that were added and never
        /// accepted. AddRecordings can then bring back deleted rows that are still wanted.
        /// </summary>
        private void DeleteRecordings(Accountability accountability)
        {
            foreach (DataRow row in RecordingRows(accountability.Oid))
                row.Delete();
        }

        private DataRow[] RecordingRows(Guid oid)
        {
            AccountabilityDataSetHolder mainDSH = (AccountabilityDataSetHolder)dataSetHolder;
            // Rows are looked up by the accountability oid in the rAccountability column.
            return FindRows(oid, "rAccountability", mainDSH.AccountabilityData.RRecording_accountability);
        }

        private void AddRecordings(Accountability accountability)
        {
            AccountabilityDataSetHolder mainDSH = (AccountabilityDataSetHolder)dataSetHolder;
            foreach (IRecording recording in accountability.Recordings.Data.Values)
            {
                // If a deleted row already links this recording, RejectChanges restores it instead
                // of adding a duplicate. Example: stored links R1 and R2 with collection R2 and R3
                // end as R1 deleted, R2 unchanged and R3 added.
                DataRow row = FindDeletedRow(accountability.Oid, "rAccountability", recording.Oid, "rRecording", AccountabilityDataSetHolder.AccountabilityData.RRecording_accountability);
                if (row != null)
                {
                    row.RejectChanges();
                }
                else
                {
                    AccountabilityData.RRecording_accountabilityRow inspectedRow = AccountabilityDataSetHolder.AccountabilityData.RRecording_accountability.NewRRecording_accountabilityRow();
                    inspectedRow.rRecording = recording.Oid;
                    inspectedRow.rAccountability = accountability.Oid;
                    AccountabilityDataSetHolder.AccountabilityData.RRecording_accountability.AddRRecording_accountabilityRow(inspectedRow);
                }
            }
        }
        #endregion

        #region Helper methods for RecordingDetails
        /// <summary>
        /// Unlike recordings, detail rows are never restored. Each save marks all existing rows as
        /// deleted and adds a fresh row for every detail, even when a link has not changed.
        /// </summary>
        private void DeleteRecordingDetails(Accountability accountability)
        {
            foreach (DataRow row in RecordingDetailRows(accountability.Oid))
                row.Delete();
        }

        private DataRow[] RecordingDetailRows(Guid oid)
        {
            AccountabilityDataSetHolder mainDSH = (AccountabilityDataSetHolder)dataSetHolder;
            return FindRows(oid, "rAccountability", mainDSH.AccountabilityData.RRecordingDetail_accountability);
        }

        private void AddRecordingDetails(Accountability accountability)
        {
            AccountabilityDataSetHolder mainDSH = (AccountabilityDataSetHolder)dataSetHolder;
            foreach (IRecording recording in accountability.RecordingDetails.Data.Values)
            {
                AccountabilityData.RRecordingDetail_accountabilityRow inspectedRow = mainDSH.AccountabilityData.RRecordingDetail_accountability.NewRRecordingDetail_accountabilityRow();
                inspectedRow.rRecording = recording.Oid;
                inspectedRow.rAccountability = accountability.Oid;
                mainDSH.AccountabilityData.RRecordingDetail_accountability.Rows.Add(inspectedRow);
            }
        }
        #endregion

    }
}
