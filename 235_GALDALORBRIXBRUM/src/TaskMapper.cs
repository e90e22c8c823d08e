/*
 * Maps tasks in the planning CTask table, where one row holds a core task and optional role data.
 * The constructor creates five role mappers on the same holder and registry. Save writes the core
 * first and then each role the task has. Both DoLoad overloads read the core, then add a role for
 * each set flag, plus an abandoned role when mAbandonedOn has a value. Most finders fill the
 * holder with a stored procedure, then scan CTask and resolve each C_OID through Find.
 * FindByResponsible first tries collections already loaded in memory and falls back to a data
 * reader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class TaskMapper : AbstractTaskMapper, ITaskFinder, IFinder
    {
        internal const string TYPE_CODE = "t";

        private TaskCoreMapper taskCoreMapper;
        private ImplementedTaskMapper implementedTaskMapper;
        private ProposedTaskMapper proposedTaskMapper;
        private PlanMapper planMapper;
        private ConcludedTaskMapper concludedTaskMapper;

        public TaskMapper(PlanningDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry)
        {
            // All role mappers share this holder, so they read and write the same CTask row as the
            // core mapper.
            taskCoreMapper = new TaskCoreMapper(dataSetHolder, mapperRegistry);
            implementedTaskMapper = new ImplementedTaskMapper(dataSetHolder, mapperRegistry);
            proposedTaskMapper = new ProposedTaskMapper(dataSetHolder, mapperRegistry);
            planMapper = new PlanMapper(dataSetHolder, mapperRegistry);
            concludedTaskMapper = new ConcludedTaskMapper(dataSetHolder, mapperRegistry);
        }

        public TaskCoreMapper TaskCoreMapper
        {
            get { return taskCoreMapper; }
        }

        public ConcludedTaskMapper ConcludedTaskMapper
        {
            get { return concludedTaskMapper; }
        }

        public ImplementedTaskMapper ImplementedTaskMapper
        {
            get { return implementedTaskMapper; }
        }

        public ProposedTaskMapper ProposedTaskMapper
        {
            get { return proposedTaskMapper; }
        }

        public PlanMapper PlanMapper
        {
            get { return planMapper; }
        }

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            // Creation is delegated to the core mapper; DoLoad adds the roles afterwards.
            return this.TaskCoreMapper.CreateBusinessObject(oid);
        }

        public ITask Find(Guid oid)
        {
            return AbstractFind(oid) as ITask;
        }

        public Tasks Find(string number)
        {
            PlanningDataSetHolder holder = (PlanningDataSetHolder)dataSetHolder;
            // The fill comes first, so the scan below sees rows with this number even if they were
            // not loaded before.
            holder.FillTasksByNumber(number);
            return FindInDataSet(number);
        }

        public Tasks FindInDataSet(Item item)
        {
            Tasks result = new Tasks();
            // Rows are matched on the rItem column against the item's Oid.
            DataRow[] rows = FindRows(item.Oid, "rItem", Table);
            foreach (DataRow row in rows)
            {
                result.Add(Find((Guid)row["C_OID"]));
            }
            return result;
        }

        public Tasks FindInDataSet(Protocol protocol)
        {
            Tasks result = new Tasks();
            ArrayList matches = new ArrayList();
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                DataRow row = Table.Rows[i];
                // Deleted rows are skipped because reading their current values throws
                // DeletedRowInaccessibleException. The null check runs before the Guid cast,
                // because casting DBNull would throw.
                if (row.RowState != DataRowState.Deleted
                    && !((PlanningData.CTask)row).IsrProtocolNull()
                    && (Guid)row["rProtocol"] == protocol.Oid)
                {
                    matches.Add(row);
                }
            }
            AddFoundTasks(matches, result);
            return result;
        }

        private Tasks FindInDataSet(string number)
        {
            Tasks result = new Tasks();
            ArrayList matches = new ArrayList();
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                DataRow row = Table.Rows[i];
                // Matching uses string equality, which is exact and case-sensitive.
                if (row.RowState != DataRowState.Deleted && (string)row["mNumber"] == number)
                {
                    matches.Add(row);
                }
            }
            AddFoundTasks(matches, result);
            return result;
        }

        /// <summary>
        /// Any row whose id does not resolve to a task throws, so one unresolved row fails the
        /// whole search and no partial result is returned.
        /// </summary>
        private void AddFoundTasks(ArrayList rows, Tasks result)
        {
            foreach (object item in rows)
            {
                DataRow row = item as DataRow;
                ITask task = Find((Guid)row["C_OID"]);
                if (task != null)
                    result.Add(task);
                else
                    throw new Exception("Can't find task");
            }
        }

        public Tasks Find(Protocol protocol)
        {
            PlanningDataSetHolder holder = (PlanningDataSetHolder)dataSetHolder;
            // FillFromReference is called with false as its last argument, and then only the
            // in-memory scan decides which tasks are returned.
            holder.FillFromReference("CTask", "SPXBMR_FindTaskByProtocol", protocol.Oid, false);
            return FindInDataSet(protocol);
        }

        public Tasks FindByItemParent(Item parent)
        {
            Tasks result = new Tasks();
            PlanningDataSetHolder holder = (PlanningDataSetHolder)dataSetHolder;
            holder.FillFromReference("CTask", "SPXBMR_FindTasksByItemParent", parent.Oid, false);
            // Only the parent's direct parts are scanned after the single fill, so a task that
            // references the parent itself is not included.
            foreach (Item part in parent.Parts.Data.Values)
                result.Add(FindInDataSet(part));
            return result;
        }

        public Tasks Find(Item item)
        {
            PlanningDataSetHolder holder = (PlanningDataSetHolder)dataSetHolder;
            holder.FillByItem(item.Oid);
            return FindInDataSet(item);
        }

        public Tasks FindPlanInDataSet()
        {
            Tasks result = new Tasks();
            List<DataRow> plans = new List<DataRow>();
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                // The same deleted-row guard as above applies; mIsPlan is read as a bool, so a
                // DBNull there would throw InvalidCastException.
                if (Table.Rows[i].RowState != DataRowState.Deleted && (bool)Table.Rows[i]["mIsPlan"])
                    plans.Add(Table.Rows[i]);
            }
            foreach (DataRow row in plans)
            {
                result.Add(Find((Guid)row["C_OID"]));
            }
            return result;
        }

        public Tasks FindPlan()
        {
            PlanningDataSetHolder holder = (PlanningDataSetHolder)dataSetHolder;
            // Fill loads the plan rows and FindPlanInDataSet then selects rows with mIsPlan set.
            holder.Fill("CTask", "SPXBMR_FindPlan");
            return FindPlanInDataSet();
        }

        public Tasks FindByResponsible(Party responsible, AccountabilityType accountabilityType)
        {
            Tasks result = new Tasks();
            bool allLoaded = FindAlreadyLoadedTasks(responsible, accountabilityType, result);
            // When anything was not loaded, the database results are added on top of whatever the
            // memory scan already placed in result.
            if (!allLoaded)
                GetTasksFromDatabase(responsible, accountabilityType, result);
            return result;
        }

        private bool FindAlreadyLoadedTasks(Party responsible, AccountabilityType accountabilityType, Tasks result)
        {
            bool allLoaded = true;
            // Memory is only used when the party and its ResponsibleFor collection are both
            // loaded; otherwise nothing is taken from memory.
            if (responsible.IsLoaded && responsible.ResponsibleFor.IsLoaded)
            {
                foreach (Accountability accountability in responsible.ResponsibleFor)
                {
                    if (accountability.Type == accountabilityType)
                    {
                        // An accountability of another type is ignored. One of the right type with
                        // unloaded tasks sets allLoaded to false, but the scan goes on. Example:
                        // three matching accountabilities, the second not loaded, give the first
                        // and third's tasks and a false result.
                        if (accountability.Tasks.IsLoaded)
                            result.AddCollection(accountability.Tasks.Data);
                        else
                            allLoaded = false;
                    }
                }
            }
            else
            {
                allLoaded = false;
            }
            return allLoaded;
        }

        private void GetTasksFromDatabase(Party responsible, AccountabilityType accountabilityType, Tasks result)
        {
            IDataAccess dataAccess = DataAccessPlugin.Plugin();
            // The reader is disposed before the connection, in reverse order of the using blocks.
            using (IDbConnection connection = dataAccess.GetConnection())
            {
                // Parameter order, party then accountability type, has to match the stored
                // procedure.
                object[] parameters = new object[] { responsible.Oid, accountabilityType.Oid };
                using (IDataReader reader = dataAccess.GetReader(connection, "SPXBMR_FindTasksByParty", parameters))
                {
                    while (reader.Read())
                    {
                        Guid oid = DataReaderMapper.GetGuid(reader);
                        BusinessObject task = Find(oid) as BusinessObject;
                        // Only ghost tasks are loaded from the current reader row; a task already
                        // loaded keeps its in-memory state.
                        if (task != null && task.IsGhost)
                            LoadInternal(task, reader);
                        result.Add(task as ITask);
                    }
                }
            }
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            TaskCore task = (TaskCore)obj;
            // The core is saved first, so the role mappers write onto a row that already holds the
            // core columns. Nothing is written for a role the task lacks.
            taskCoreMapper.Save(task, row);
            if (task.HasRole(TaskRoleSpec.ImplementedTask))
                implementedTaskMapper.Save(task.Role(TaskRoleSpec.ImplementedTask), row);
            if (task.HasRole(TaskRoleSpec.ProposedTask))
                proposedTaskMapper.Save(task.Role(TaskRoleSpec.ProposedTask), row);
            if (task.HasRole(TaskRoleSpec.Plan))
                planMapper.Save(task.Role(TaskRoleSpec.Plan), row);
            if (task.HasRole(TaskRoleSpec.Concluded))
                concludedTaskMapper.Save(task.Role(TaskRoleSpec.Concluded), row);
            if (task.HasRole(TaskRoleSpec.Abandoned))
            {
                // The abandoned role has no role mapper; its date is written directly to the row.
                row["mAbandonedOn"] = task.AbandonedTask.AbandonedOn;
            }
        }

        public override void DoLoad(BusinessObject bo, IDataReader reader)
        {
            taskCoreMapper.DoLoad(bo, reader);
            TaskCore task = (TaskCore)bo;
            TaskRole role;
            // For Oracle, the flags are compared as strings, so a numeric 1 becomes "1". Other
            // sources return booleans and are cast directly.
            if (this.MapperRegistry.DataSource == DataSource.Oracle)
            {
                if (string.Compare(reader["mIsImplemented"].ToString(), "1") == 0)
                {
                    role = this.ImplementedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.ImplementedTask, role);
                }
                if (reader["mIsProposed"].ToString() == "1")
                {
                    role = this.ProposedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.ProposedTask, role);
                }
                if (reader["mIsPlan"].ToString() == "1")
                {
                    role = this.PlanMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.Plan, role);
                }
                if (reader["mIsCompleted"].ToString() == "1")
                {
                    role = this.ConcludedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.Concluded, role);
                }
            }
            else
            {
                if ((bool)reader["mIsImplemented"])
                {
                    role = this.ImplementedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.ImplementedTask, role);
                }
                if ((bool)reader["mIsProposed"])
                {
                    role = this.ProposedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.ProposedTask, role);
                }
                if ((bool)reader["mIsPlan"])
                {
                    role = this.PlanMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.Plan, role);
                }
                if ((bool)reader["mIsCompleted"])
                {
                    role = this.ConcludedTaskMapper.Find(task.Oid, reader);
                    task.AddRole(TaskRoleSpec.Concluded, role);
                }
            }
            if (reader["mAbandonedOn"] != DBNull.Value)
            {
                AbandonedTask abandoned = new AbandonedTask(task.Oid, this.MapperRegistry.UnitOfWork);
                // AddRole and the AbandonedOn assignment both happen between MarkLoading and
                // MarkLoaded, so the role is still in the loading state while it is attached and
                // filled.
                abandoned.MarkLoading();
                task.AddRole(TaskRoleSpec.Abandoned, abandoned);
                abandoned.AbandonedOn = (DateTime)reader["mAbandonedOn"];
                abandoned.MarkLoaded();
            }
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            taskCoreMapper.DoLoad(obj, row);
            TaskCore task = (TaskCore)obj;
            PlanningData.CTask taskRow = (PlanningData.CTask)row;
            TaskRole role;
            // From a DataRow, the typed boolean columns are read for every data source; the Oracle
            // branch applies only to the reader overload.
            if (taskRow.mIsImplemented)
            {
                role = this.ImplementedTaskMapper.Find(task.Oid, row);
                task.AddRole(TaskRoleSpec.ImplementedTask, role);
            }
            if (taskRow.mIsProposed)
            {
                role = this.ProposedTaskMapper.Find(task.Oid, row);
                task.AddRole(TaskRoleSpec.ProposedTask, role);
            }
            if (taskRow.mIsPlan)
            {
                role = this.PlanMapper.Find(task.Oid, row);
                task.AddRole(TaskRoleSpec.Plan, role);
            }
            if (taskRow.mIsCompleted)
            {
                role = this.ConcludedTaskMapper.Find(task.Oid, row);
                task.AddRole(TaskRoleSpec.Concluded, role);
            }
            if (!taskRow.IsmAbandonedOnNull())
            {
                AbandonedTask abandoned = new AbandonedTask(task.Oid, this.MapperRegistry.UnitOfWork);
                abandoned.MarkLoading();
                task.AddRole(TaskRoleSpec.Abandoned, abandoned);
                // The date is read through the untyped indexer; the null check above keeps the
                // cast from seeing DBNull.
                abandoned.AbandonedOn = (DateTime)row["mAbandonedOn"];
                abandoned.MarkLoaded();
            }
        }

        protected override void LoadRecordings(BusinessObject obj)
        {
            TaskCore task = obj as TaskCore;
            // Recordings are loaded from CRecording by this stored procedure, sorted on rTask and
            // keyed on the task's Oid.
            CollectionLoader<IRecording> loader = new CollectionLoader<IRecording>(this.MapperRegistry.RecordingCore(), Cache);
            loader.StoredProcedure = "SPXBMR_TaskRecordings";
            loader.Reference = task.Oid;
            loader.TableName = "CRecording";
            loader.CollectionSort = "rTask";
            loader.Attach(task.Recordings);
        }
    }
}
