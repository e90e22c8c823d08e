/*
 * Maps task cores between business objects and CTask rows, reading them either from an ordered
 * data reader or from a typed data row. Both load paths set the scalar fields, resolve item,
 * protocol and parent through other mappers, and then call DoLoadCollections. DoLoadCollections
 * fills accountabilities, recordings, components and suspensions through stored-procedure loaders
 * that share the mapper's Cache. Find unwraps a task role into its core. Save writes the core's
 * fields back and resets the row's status, cost and comment columns.
 */
using System;

using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using static GALDALOR.BRIX.BRUM.DA.PlanningData;
using BusinessObjects = GALDALOR.BRIX.BRUM;
using BO = GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM
{
	public class TaskCoreMapper : AbstractTaskMapper
	{
		public const string TYPE_CODE = "tc";
		public override string TypeCode { get { return TYPE_CODE; } }

		public TaskCoreMapper(PlanningDataSetHolder dataSetHolder,
			MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry) { }

        /// <summary>
        /// Objects found by Oid must be either a TaskCore or a TaskRole; for a role, the core it
        /// wraps is returned instead of the role.
        /// </summary>
        public TaskCore Find(Guid oid)
        {
            Task task = AbstractFind(oid) as Task;

            if (task as TaskCore == null)
                return (task as TaskRole).Core;
            else
                return task as TaskCore;
        }

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new TaskCore(oid, MapperRegistry.UnitOfWork);
		}

		#region Loading
		/// <summary>
		/// Columns are read by fixed position, so the query's column order must match these
		/// indexes. Under Oracle the numeric and flag columns are read by name and converted from
		/// text, and a flag counts as true only when it reads "1". Other sources cast the values
		/// directly.
		/// </summary>
		public override void DoLoad(BO.BusinessObject bo, IDataReader reader)
		{
			TaskCore task = (TaskCore)bo;

			task.Name = reader[0].ToString();
			task.Description = reader[1].ToString();
			task.Number = reader[2].ToString();

            if (MapperRegistry.DataSource == DataSource.Oracle)
            {
                task.NChildren = Convert.ToInt16(reader["mNChildren"].ToString());
                task.Level = Convert.ToInt16(reader["mLevel"].ToString());
            }
            else
            {
                task.NChildren = (int)reader[23];
                task.Level = (int)reader[25];
            }

			// Level must be set before this line because NormalizeBytes is passed Level * 16 as
			// the path length, so a task at level 3 gets 48.
			task.Path = NormalizeBytes((byte[])reader[24], task.Level * 16);
			task.PmodRef = reader[26].ToString();

            if (MapperRegistry.DataSource == DataSource.Oracle)
            {
                task.IsAggregateable = reader["mAggregateable"].ToString() == "1";
                task.IsInconsistent = reader["mInconsistent"].ToString() == "1";
            }
            else
            {
                task.IsAggregateable = (bool)reader[43];
                task.IsInconsistent = (bool)reader[44];
            }

            task.Priority = reader[46].ToString();
			
			string props = reader[54].ToString();
			// An empty properties column leaves PropertyHelper as it was.
			if (props.Length > 0)
				task.PropertyHelper = new XmlPropertyHelper(props, task);
			
			object externalReference = reader[59];
			if (externalReference != DBNull.Value)
				task.ExternalReference = externalReference.ToString();

			object itemId = reader[33]; //rItem
			if (itemId != DBNull.Value)
			{
				// When a stored item type code is present, FindByTypeCode is used; otherwise the
				// item is looked up with Find.
				if (reader[37] == null || reader[37] == DBNull.Value)
					task.Item = MapperRegistry.Item().Find(GetGuid(itemId)) as Item;
				else
					task.Item = MapperRegistry.Item().FindByTypeCode(
						GetGuid(itemId), (string)reader[37]);
			}
			
			object protocolId = reader[28];
			if (protocolId != DBNull.Value)
			{
				task.Protocol = MapperRegistry.Protocol().Find(GetGuid(protocolId));
			}

            object taskId = reader[27];
            if (taskId != DBNull.Value)
			{
                // The parent is resolved through this same mapper, so loading a task can load its
                // ancestors in turn.
                task.Parent = MapperRegistry.TaskCore().Find(GetGuid(taskId));
			}

            if (MapperRegistry.DataSource == DataSource.Oracle)
			{
				if (reader["mHasAttachment"] != DBNull.Value)
					task.HasAttachment = reader["mHasAttachment"].ToString() == "1";
				task.HasAccountability = reader["mHasAccountability"].ToString() == "1";
			}
			else
			{
				object attached = reader[55];
				if (attached != DBNull.Value)
					task.HasAttachment = (bool)attached;

				task.HasAccountability = (bool)reader[56];
			}

            // Column 61 is cast without a DBNull check, so the reader must supply a value there.
            task.IsApplicable = (bool)reader[61];
			DoLoadCollections(task);
		}

		/// <summary>
		/// Uses the same field mapping as the reader overload, but from a typed row whose null
		/// checks replace the DBNull tests. The path is taken as stored, without NormalizeBytes.
		/// </summary>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			TaskCore task = (TaskCore)obj;
			CTask taskData = (CTask)row;

			task.Name = taskData.mName;
			task.Description = taskData.mDescription;
			task.Number = taskData.mNumber;

			task.Priority = taskData.mPriority;

			task.PmodRef = taskData.mPmodRef;
			task.IsAggregateable = taskData.mAggregateable;
			task.IsInconsistent = taskData.mInconsistent;
			task.Path = taskData.mPath;
			task.NChildren = taskData.mNChildren;
			task.Level = taskData.mLevel;

			if (!taskData.IsmPropertiesNull() && taskData.mProperties.Length > 0)
			{
				string props = taskData.mProperties;
				if (props.Length > 0)
					task.PropertyHelper = new XmlPropertyHelper(props, task);
			}

			if (!taskData.IsmExternalReferenceNull())
				task.ExternalReference = taskData.mExternalReference;
			
			if (!taskData.IsrItemNull())
			{
				if (taskData.IsmItem_TypeCodeNull())
					task.Item = MapperRegistry.Item().Find(taskData.rItem) as Item;
				else
					task.Item = MapperRegistry.Item().FindByTypeCode(
						taskData.rItem, taskData.mItem_TypeCode);
			}

			if (!taskData.IsrProtocolNull())
			{
				task.Protocol = MapperRegistry.Protocol().Find(taskData.rProtocol);
			}

			if (!taskData.IsrParentNull())
			{
				task.Parent = MapperRegistry.TaskCore().Find(taskData.rParent);
			}

			if (!taskData.IsmHasAttachmentNull()) task.HasAttachment = taskData.mHasAttachment;
			task.HasAccountability = taskData.mHasAccountability;
            task.IsApplicable = taskData.mIsApplicable;
			DoLoadCollections(task);
		}

		/// <summary>
		/// Direct components are attached before the deep tree load, and each loader is keyed by
		/// this task's Oid.
		/// </summary>
		private void DoLoadCollections(TaskCore taskCore)
		{
			LoadAccountabilities(taskCore);
			LoadRecordingDetails(taskCore);
			LoadTriggeredByRecordings(taskCore);
			LoadComponents(taskCore);
			DeepLoadComponents(taskCore);
			LoadSuspensions(taskCore);
		}
		
		/// <summary>
		/// Attaches the task's accountability links from the RTask_accountability rows. AttachDeep
		/// then loads the CAccountability rows they point to through a second procedure.
		/// </summary>
		private void LoadAccountabilities(TaskCore taskCore)
		{
			CollectionLoader<BO.Accountability.TaskReference> loader =
				new CollectionLoader<BO.Accountability.TaskReference>(MapperRegistry.TaskReference(), Cache);
			loader.StoredProcedure = "SPXBMR_Task_accountability";
			loader.Reference = taskCore.Oid;
			loader.TableName = "RTask_accountability";
			loader.CollectionSort = "rTask";
			
			loader.TargetMapper = MapperRegistry.Accountability();
			loader.TargetTableName = "CAccountability";
			loader.TargetStoredProcedure = "SPXBMR_Accountability_task2";

			loader.Attach(taskCore.AccountabilityReferences);
			loader.AttachDeep(taskCore.AccountabilityReferences);
		}

        private void LoadComponents(TaskCore task)
        {
            CollectionLoader<BO.ITask> loader =
                new CollectionLoader<BO.ITask>(MapperRegistry.TaskCore(), Cache);
            loader.StoredProcedure = "SPXBMR_TaskComponents";
            loader.Reference = task.Oid;
            loader.TableName = "CTask";
            loader.CollectionSort = "rParent";
            loader.Attach(task.Components);
        }

		private void DeepLoadComponents(TaskCore task)
		{
			TreeLoader<BO.ITask> treeLoader = new TreeLoader<BO.ITask>(MapperRegistry.TaskCore(), Cache,
				 "SPXBMR_TaskComponentsDeep", task.Oid, "Components");
			treeLoader.ParentColumn = "rParent";
			treeLoader.AttachDeep(task.Components);
		}

		private void LoadRecordingDetails(TaskCore task)
		{
			CollectionLoader<BO.IRecording> loader =
				new CollectionLoader<BO.IRecording>(MapperRegistry.RecordingCore(), Cache);
			loader.StoredProcedure = "SPXBMR_TaskRecordingDetails";
			loader.Reference = task.Oid;
			loader.TableName = "CRecording";
			loader.CollectionSort = "rTask";
			// Only CRecording rows whose mTable is 'RecordingDetail' go into this collection.
			loader.Filter = "mTable = 'RecordingDetail'";
			loader.Attach(task.RecordingDetails);
		}

		private void LoadTriggeredByRecordings(TaskCore task)
		{
			CollectionLoader<BO.IRecording> loader =
				new CollectionLoader<BO.IRecording>(MapperRegistry.RecordingCore(), Cache);
			loader.StoredProcedure = "SPXBMR_TaskTriggeredByRecordings";
			loader.Reference = task.Oid;
			loader.TableName = "CRecording";
			// Triggered recordings are grouped by their rFollowUp column rather than by rTask.
			loader.CollectionSort = "rFollowUp";
			loader.Attach(task.TriggeredByRecordings);
		}

		private void LoadSuspensions(TaskCore task)
		{
            CollectionLoader<BO.Suspension> loader =
                new CollectionLoader<BO.Suspension>(MapperRegistry.Suspension(), Cache);
            loader.StoredProcedure = "SPXBMR_SuspensionByTask";
			loader.Reference = task.Oid;
			loader.TableName = "CSuspension";
			loader.CollectionSort = "rTask";
			loader.Attach(task.Suspensions);
		}
		#endregion

		#region Saving
		/// <summary>
		/// base.Save runs first. Every core field is then copied, and the status, cost and comment
		/// columns are written as false, zero or empty.
		/// </summary>
		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			TaskCore taskCore = (TaskCore)obj;
			CTask task = (CTask)row;

			task.mAggregateable = taskCore.IsAggregateable;
			task.mInconsistent = taskCore.IsInconsistent;

			task.mName = taskCore.Name;
			task.mDescription = taskCore.Description;
			task.mNumber = taskCore.Number;
			task.mPriority = taskCore.Priority;
			task.mPercentageComplete = 0;
			task.mPmodRef = taskCore.PmodRef;
			task.mLevel = taskCore.Level;
			task.mNChildren = taskCore.NChildren;
			task.mPath = taskCore.Path;
			task.mExternalReference = taskCore.ExternalReference;
			// PropertyHelper must be non-null here, since its XML is read with no null check.
			task.mProperties = taskCore.PropertyHelper.PropertiesXml;

			if (taskCore.Item != null)
			{
				task.rItem = taskCore.Item.Oid;
				// The item's mapper type code is stored so that both load paths can call
				// FindByTypeCode.
				task.mItem_TypeCode = MapperRegistry.Item().MapperFor(taskCore.Item).TypeCode;
			}
			else
				task.SetrItemNull();

			if (taskCore.Protocol != null)
				task.rProtocol = taskCore.Protocol.Oid;
			else
				task.SetrProtocolNull();

            if (taskCore.Parent != null)
			{
                // The parent must be a TaskCore, since it is cast before its Oid is written to
                // rParent.
                var parentCore = (TaskCore) taskCore.Parent;
				task.rParent = parentCore.Oid;
			}
			else
				task.SetrParentNull();

			task.mIsProposed = false;
			task.mIsImplemented = false;
			task.mIsCompleted = false;
            task.mIsPlan = false;
			task.mProposedCostAmount = 0;
			task.mImplementedCostAmount = 0;
			task.mCompletedCostAmount = 0;
			task.mProposedComment = "";
			task.mImplementedComment = "";
			task.mCompletedComment = "";
			task.mImplementedAt = "";
			task.mHasAttachment = taskCore.HasAttachment;
			task.mHasAccountability = taskCore.HasAccountability;
            task.mIsApplicable = taskCore.IsApplicable;
		}
		#endregion
	}
}
