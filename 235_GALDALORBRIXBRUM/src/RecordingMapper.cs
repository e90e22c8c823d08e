/*
 * Loads and saves recordings as one RecordingCore plus optional role objects, all mapped from a
 * single CRecording row. The constructor builds one sub-mapper per part on the shared dataset
 * holder. Save writes the core first and then each role the core carries. DoLoad loads the core
 * and attaches a role for each kind flag set in the row, falling back to a simple recording when
 * no flag is set but a value column is filled. The finders fill either the shared holder or a
 * fresh one through a stored procedure, then turn rows into objects by their C_OID column.
 */
using System;
using System.Collections;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using static GALDALOR.BRIX.BRUM.DA.RecordingData;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for RecordingMapper.
	/// </summary>
	public class RecordingMapper : Mapper, IRecordingFinder
	{
		public new const string TYPE_CODE = "r";
		public override string TypeCode { get { return TYPE_CODE; } }

		/// <summary>
		/// Sub-mappers for the core and each role; all of them share this mapper's dataset holder
		/// and registry.
		/// </summary>
		RecordingCoreMapper recordingCoreMapper;
		PresenceMapper presenceMapper;
		AbsenceMapper absenceMapper;
		QualitativeRecordingMapper qualitativeRecordingMapper;
		MeasurementMapper measurementMapper;
		AssociatedRecordingMapper associatedRecordingMapper;
		RejectedRecordingMapper rejectedRecordingMapper;
		SimpleRecordingMapper _simpleRecordingMapper;

		public RecordingMapper(RecordingDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
			recordingCoreMapper = new RecordingCoreMapper(dataSetHolder, mapperRegistry);
			presenceMapper = new PresenceMapper(dataSetHolder, mapperRegistry);
			absenceMapper = new AbsenceMapper(dataSetHolder, mapperRegistry);
			qualitativeRecordingMapper = new QualitativeRecordingMapper(dataSetHolder, mapperRegistry);
			measurementMapper = new MeasurementMapper(dataSetHolder, mapperRegistry);
			associatedRecordingMapper = new AssociatedRecordingMapper(dataSetHolder, mapperRegistry);
			rejectedRecordingMapper = new RejectedRecordingMapper(dataSetHolder, mapperRegistry);
			_simpleRecordingMapper = new SimpleRecordingMapper(dataSetHolder, mapperRegistry);
		}

		public RecordingCoreMapper RecordingCoreMapper 
		{
			get { return recordingCoreMapper; } 
		}

		public PresenceMapper PresenceMapper 
		{
			get { return presenceMapper; } 
		}

		public AbsenceMapper AbsenceMapper 
		{
			get { return absenceMapper; } 
		}

		public QualitativeRecordingMapper QualitativeRecordingMapper 
		{
			get { return qualitativeRecordingMapper; } 
		}

		public MeasurementMapper MeasurementMapper
		{
			get { return measurementMapper; } 
		}

		public AssociatedRecordingMapper AssociatedRecordingMapper
		{
			get { return associatedRecordingMapper; } 
		}

		public SimpleRecordingMapper SimpleRecordingMapper 
		{
			get { return _simpleRecordingMapper; }
		}

		protected override DataTable Table 
		{
			get 
			{
				RecordingDataSetHolder dsh = ((RecordingDataSetHolder)this.dataSetHolder);
				return dsh.RecordingData.CRecordingTable;
			}
		}

		#region Loading
		public override IBusinessObject CreateBusinessObject(Guid oid) 
		{
			// Starts from a bare core; roles are attached later by DoLoad from the row's flags.
			return new RecordingCore(oid,MapperRegistry.UnitOfWork);
		}

		public IRecording Find(Guid oid) 
		{
			return AbstractFind(oid) as IRecording;
		}

		/// <summary>
		/// Find recordings that belong to item based on current datasetholder table
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public Recordings FindInDataSet(Item item) 
		{
			Recordings r = new Recordings();

			// Works only on rows already in the shared table, so callers fill it beforehand.
			ArrayList recordings = FindRowsFromItem(item.Oid);

			foreach (DataRow recording in recordings) 
			{
				// Results are cast to IRecording, so an object of another type would be added as
				// null.
				r.Add(AbstractFind((Guid)recording["C_OID"]) as IRecording);
			}

			return r;
		}

		/// <summary>
		/// Find recordings based on current datasetholder table
		/// </summary>
		/// <returns></returns>
		public ItemList<IBusinessObject> FindInDataSet() 
		{
			return FindInDataSet(Table);
		}

		/// <summary>
		/// Find recordings based on current datasetholder table
		/// </summary>
		/// <param name="table"></param>
		/// <returns></returns>
		public ItemList<IBusinessObject> FindInDataSet(DataTable table) 
		{
			ItemList<IBusinessObject> objects = new ItemList<IBusinessObject>();
			foreach (DataRow row in table.Rows) 
			{
				objects.Add(AbstractFind((Guid)row["C_OID"]));
			}
			return objects;
		}

		/// <summary>
		/// Get rows that have item
		/// </summary>
		/// <param name="oid"></param>
		/// <returns></returns>
		protected ArrayList FindRowsFromItem(Guid oid) 
		{
			ArrayList rows = new ArrayList();

			// Rows with a null rItem hold DBNull, fail the Guid type test and are skipped.
			for (int i=0; i<Table.Rows.Count; i++) 
			{
				if (Table.Rows[i]["rItem"] is Guid && (Guid)Table.Rows[i]["rItem"] == oid)
					rows.Add(Table.Rows[i]);
			}

			return rows;
		}

		/// <summary>
		/// Finds recordings from given item
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public Recordings Find(Item item) 
		{
			Recordings r;
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;
			// Fetches the item's recordings into the shared holder, whose table may also hold rows
			// from earlier fills; FindInDataSet then keeps only rows whose rItem matches this
			// item.
			dsh.FillByItem(item.Oid);
			r = FindInDataSet(item);
			return r;
		}

		/// <summary>
		/// Find recording comprehensive from given item parent
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public Recordings FindFromItemParent(Item item) 
		{
			Recordings recordings = new Recordings();
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;

			// One fill loads recordings for the whole parent, after which each part's recordings
			// are picked out of the shared table; recordings on the parent item itself are not
			// collected by this loop.
			dsh.FillFromReference("CRecording", "SPXBMR_FindPrimaryRecordingsByItemParent", item.Oid, false);

			foreach (Item part in item.Parts.Data.Values)
				recordings.Add( FindInDataSet(part));

			return recordings;
		}

		/// <summary>
		/// Find recordings comprehensive from given task
		/// </summary>
		/// <param name="task"></param>
		/// <returns></returns>
		public Recordings FindFromTaskParent(ITask task) 
		{
			// A fresh holder keeps these rows out of the shared table, so later searches within
			// the shared dataset are unaffected.
			IDataAccess da = DataAccessPlugin.Plugin(MapperRegistry.ConnectionString);
			RecordingDataSetHolder dsh = new RecordingDataSetHolder(da);

			dsh.FillFromReference("CRecording", "SPXBMR_RecordingsOnTaskComponentsDeep", task.Oid, false);
			Recordings recordings = new Recordings(FindInDataSet(dsh.DataSet.Tables["CRecording"]));

			return recordings;
		}

		/// <summary>
		/// Find recordings that are non conformities
		/// </summary>
		/// <returns></returns>
		public Recordings FindNonConformities() 
		{
			// Non-conformities also come through a separate holder, leaving the shared table
			// untouched.
			IDataAccess da=DataAccessPlugin.Plugin(MapperRegistry.ConnectionString);
			Recordings recordings;
			RecordingDataSetHolder dsh = new RecordingDataSetHolder(da);
			dsh.FillFromReference("CRecording", "SPXBMR_Findings", new Guid(), false);

			recordings = new Recordings(FindInDataSet(dsh.DataSet.Tables["CRecording"]));
			return recordings;
		}

		/// <summary>
		/// Find recordings that are nonconformities from given item parent
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public Recordings FindNonConformitiesFromItemParent(Item item) 
		{
			IDataAccess da=DataAccessPlugin.Plugin(MapperRegistry.ConnectionString);
			Recordings recordings;
			RecordingDataSetHolder dsh = new RecordingDataSetHolder(da);
			dsh.FillFromReference("CRecording", "SPXBMR_FindNonConformitiesByItemParent", item.Oid, false);

			recordings = new Recordings(FindInDataSet(dsh.DataSet.Tables["CRecording"]));
			return recordings;
		}
	
		/// <summary>
		/// Finds all recordings
		/// </summary>
		/// <returns></returns>
		public override ItemList<IBusinessObject> Find() 
		{
			ItemList<IBusinessObject> r;
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;
			// Fills the shared holder and then maps every row in its table, including rows left
			// from earlier fills.
			dsh.FillFromReference("CRecording", "SPXBMR_Recordings", new Guid(), false);
			r = FindInDataSet();

			return r;
		}

		/// <summary>
		/// Finds recordings on given item's parent tree
		/// </summary>
		/// <param name="loadItem"></param>
		/// <param name="findItem"></param>
		/// <param name="load"></param>
		/// <returns></returns>
		public Recordings FindByItemTree(Item loadItem, Item findItem, bool load) 
		{
			Recordings r;
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;
			
			// When load is false, no query runs and the search uses rows from an earlier fill,
			// such as a previous call with load true for the same tree root.
			if (load) 
				dsh.FillFromReference("CRecording","SPXBMRRecordingsForItemTree", loadItem.Oid, false);

			r=FindInDataSet(findItem);
			return r;
		}
		#endregion

		#region Saving
		public override void Save(IBusinessObject obj, DataRow row) 
		{
			RecordingCore core = (RecordingCore)obj;
			
			// The core is saved first because RecordingCoreMapper.Save clears every kind flag on
			// the row; the role mappers then run on the same row.
			recordingCoreMapper.Save(core, row);

			// Each role present on the core is saved by its own mapper into the same row; the
			// checks are independent, so several roles can be written.
			if (core.HasRole(RecordingRoleSpec.Presence))
				presenceMapper.Save(core.Role(RecordingRoleSpec.Presence), row);
			if (core.HasRole(RecordingRoleSpec.Absence))
				absenceMapper.Save(core.Role(RecordingRoleSpec.Absence), row);
			if (core.HasRole(RecordingRoleSpec.QualitativeRecording))
				qualitativeRecordingMapper.Save(core.Role(RecordingRoleSpec.QualitativeRecording), row);
			if (core.HasRole(RecordingRoleSpec.Measurement))
				measurementMapper.Save(core.Role(RecordingRoleSpec.Measurement), row);
			if (core.HasRole(RecordingRoleSpec.AssociatedRecording))
				associatedRecordingMapper.Save(core.Role(RecordingRoleSpec.AssociatedRecording), row);
			if (core.HasRole(RecordingRoleSpec.RejectedRecording))
				rejectedRecordingMapper.Save(core.Role(RecordingRoleSpec.RejectedRecording), row);
			if (core.HasRole(RecordingRoleSpec.SimpleRecording))
				_simpleRecordingMapper.Save(core.Role(RecordingRoleSpec.SimpleRecording), row);
		}
		#endregion

		#region Loading
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
			// Load core
			recordingCoreMapper.DoLoad(obj, row);

			CRecording cRecording = (CRecording)row;
			RecordingCore core = (RecordingCore)obj;

			// Records whether any flagged role was attached, which decides the simple-recording
			// fallback below.
			bool found = false;
			RecordingRole role;
			// Flags are checked independently, so one row can yield several roles. For these four
			// kinds the role is looked up by the core's oid and then pointed back at the core.
			if (cRecording.mIsPresence) 
			{
				role = presenceMapper.Find(core.Oid);
				core.Roles.AddRole(RecordingRoleSpec.Presence, role);
				role.Core = core;
				found = true;
			}
			if (cRecording.mIsAbsence) 
			{
				role = absenceMapper.Find(core.Oid);
				core.Roles.AddRole(RecordingRoleSpec.Absence, role);
				role.Core = core;
				found = true;
			}
			if (cRecording.mIsQualitativeRecording) 
			{
				role = qualitativeRecordingMapper.Find(core.Oid);
				core.Roles.AddRole(RecordingRoleSpec.QualitativeRecording, role);
				role.Core = core;
				found = true;
			}
			if (cRecording.mIsMeasurement) 
			{
				role = measurementMapper.Find(core.Oid);
				core.Roles.AddRole(RecordingRoleSpec.Measurement, role);
				role.Core = core;
				found = true;
			}
			if (cRecording.mIsAssociatedRecording) 
			{
				// Associated and rejected roles receive the core in Find itself instead of through
				// a Core assignment afterward.
				role = associatedRecordingMapper.Find(core.Oid, core);
				core.Roles.AddRole(RecordingRoleSpec.AssociatedRecording, role);
				found = true;
			}
			if (cRecording.mIsRejected) 
			{
				role = rejectedRecordingMapper.Find(core.Oid, core);
				core.Roles.AddRole(RecordingRoleSpec.RejectedRecording, role);
				found = true;
			}
			// A row with no role flag but any filled value column becomes a simple recording.
			// Since the core loader reads Description from mStringValue, a row whose only value is
			// a description also takes this path.
			if (!found && ( !cRecording.IsmRealValueNull() || !cRecording.IsmIntValueNull() || 
				!cRecording.IsmRealValueNull() || !cRecording.IsmStringValueNull() || !cRecording.IsmBlobValueNull()) ) 
			{
				role = _simpleRecordingMapper.Find(core.Oid, core);
				core.Roles.AddRole(RecordingRoleSpec.SimpleRecording, role);
				found = true;
			}
		}
		#endregion
	}
}
