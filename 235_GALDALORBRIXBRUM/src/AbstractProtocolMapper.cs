/*
 * Maps Protocol business objects to and from CProtocol rows of the planning knowledge dataset. It
 * also maintains the rows that link a protocol to its steps, recording-protocol steps, start
 * functions, applicable item types and applicable concepts. Loading copies the row's columns onto
 * the object and hands each related collection to a loader set up for its table and key; Connect
 * runs those loaders again after each list is connected to a unit of work. Saving writes the
 * fields back and, for each of the five linked lists that has been loaded, marks all existing link
 * rows deleted and then re-adds one per current member. Where the same pair was stored before, the
 * deleted row is revived instead of a duplicate being inserted. Subclasses supply TypeCode, which
 * is stamped on saved rows and used to pick their rows out of the shared table.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using static GALDALOR.BRIX.BRUM.DA.PlanningKnownledgeData;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	public abstract class AbstractProtocolMapper : Mapper
	{
		/// <summary>
		/// Built on first use by FindRow and sorted on mName. The view stays bound to Table, so
		/// rows added later, for example by Fill, are seen through it without rebuilding.
		/// </summary>
		protected DataView NameView;
		/// <summary>
		/// Same as NameView, but built by FindRowByCode and sorted on mCode.
		/// </summary>
		protected DataView CodeView;

		public AbstractProtocolMapper(PlanningKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		/// <summary>
		/// The cast holds because the only constructor takes a PlanningKnownledgeDataSetHolder.
		/// </summary>
		protected override DataTable Table
		{
			get
			{
				PlanningKnownledgeDataSetHolder dataSetHolder = (PlanningKnownledgeDataSetHolder)DataSetHolder;
				return dataSetHolder.PlanningKnownledgeData.CProtocolTable;
			}
		}

		protected PlanningKnownledgeDataSetHolder PlanningKnownledgeDataSetHolder
		{
			get { return (PlanningKnownledgeDataSetHolder)DataSetHolder; }
		}

		public Protocol Find(Guid oid)
		{
			return (Protocol)AbstractFind(oid);
		}

		/// <summary>
		/// Resolves by name in up to three stages: first the protocols registered as new in the
		/// unit of work, then the rows already in the dataset, and last the rows after a Fill. Null
		/// means no stage matched, and with duplicate names the first match of the earliest stage
		/// wins.
		/// </summary>
		public Protocol Find(string name)
		{
			// look for it in newobjects
			foreach (object obj in  MapperRegistry.UnitOfWork.NewObjects.Values)
				if (obj is Protocol)
					if (string.Compare((obj as Protocol).Name, name) == 0)
						return obj as Protocol;

			// Only reached when no new object matched. A dataset hit is turned into an object
			// through its C_OID and AbstractFind, not built from the row here.
			DataRow row = FindRow(name);
			if (row != null)
			{
				return AbstractFind((Guid) row["C_OID"]) as Protocol;
			}
			else
			{
				PlanningKnownledgeDataSetHolder dataSetHolder = PlanningKnownledgeDataSetHolder;
				// Fill runs at most once. If the dataset is already filled, a miss goes through
				// the second lookup again and ends in null without fetching anything.
				if (!dataSetHolder.Filled)
					dataSetHolder.Fill();
				row = FindRow(name);
				if (row != null)
					return AbstractFind((Guid)row["C_OID"]) as Protocol;
				else
					return null;
			}
		}

		/// <summary>
		/// DataView.Find on the single sort column returns a matching index or -1. CurrentRows
		/// excludes deleted rows, so a protocol marked deleted is no longer found by name.
		/// </summary>
		protected DataRow FindRow(string name)
		{
			if (NameView == null)
				NameView = new DataView(Table, "", "mName", DataViewRowState.CurrentRows);
			int index = NameView.Find(name);
			return index == - 1 ? null : NameView[index].Row;
		}

		protected DataRow FindRowByCode(string code)
		{
			if (CodeView == null)
				CodeView = new DataView(Table, "", "mCode", DataViewRowState.CurrentRows);
			int index = CodeView.Find(code);
			return index == -1 ? null : CodeView[index].Row;
		}

		/// <summary>
		/// Reads only rows already in memory and does not fill. The RowState test comes first and
		/// short-circuits, because reading a column of a deleted row throws. Rows whose mTypeCode
		/// differs from this mapper's TypeCode are left to other mappers sharing the table.
		/// </summary>
		public Protocols FindInDataSet()
		{
			Protocols protocols = new Protocols();
			foreach (DataRow protocol in Table.Rows)
			{
				if (protocol.RowState != DataRowState.Deleted && (string)protocol["mTypeCode"] == this.TypeCode)
					protocols.Add((Protocol) AbstractFind((Guid)protocol["C_OID"]));
			}
			return protocols;
		}

		/// <summary>
		/// Fills the dataset at most once and then filters in memory. Unlike Find(string), it does
		/// not add unsaved objects from the unit of work.
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
			if (!PlanningKnownledgeDataSetHolder.Filled)
				PlanningKnownledgeDataSetHolder.Fill();
			return FindInDataSet().List;
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Protocol(oid, MapperRegistry.UnitOfWork);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{

			CProtocol protocolRow = (CProtocol) row;
			Protocol protocol = (Protocol) obj;

			protocol.Name = protocolRow.mName;
			// Null second and third names become empty strings, not null.
			protocol.ShortName = row.IsNull("mName2") ? "" : protocolRow.mName2;
			protocol.EvenShorterName = row.IsNull("mName3") ? "" : protocolRow.mName3;
			protocol.Description = protocolRow.mDescription;
			protocol.Code = protocolRow.mCode;
			// A null mOccurence yields an Occurrence built without a value. Otherwise the stored
			// text is passed in, the same text Save produces with ToString.
			if (protocolRow.IsmOccurenceNull())
				protocol.ProtocolOccurrence = new Protocol.Occurrence(protocol);
			else
				protocol.ProtocolOccurrence = new Protocol.Occurrence(protocolRow.mOccurence, protocol);
			protocol.IsTopProtocol = protocolRow.mIsTopProtocol;
			// The parent is resolved through Find(Guid), so loading a protocol can in turn load
			// its chain of parents.
			if (!protocolRow.IsrExtendsProtocolNull())
			{
				protocol.Extends = Find(protocolRow.rExtendsProtocol);
			}
			if(!protocolRow.IsmSimplePropertiesNull())
				protocol.SimplePropertiesXml = protocolRow.mSimpleProperties;

			// Each Load* call gives one related collection its loader, keyed by this protocol's
			// oid.
			LoadSteps(protocol);
			LoadRecordingProtocolSteps(protocol);
			LoadReferredProtocols(protocol);
			LoadDerivedProtocols(protocol);
			LoadTasks(protocol);
			LoadStartFunctions(protocol);
			LoadApplicableTypes(protocol);
			LoadApplicableConcepts(protocol);
		}

		public override void Connect(IBusinessObject obj)
		{
			base.Connect(obj);

			Protocol protocol = obj as Protocol;
			IUnitOfWork unitOfWork = obj.UnitOfWork;
			// Without a unit of work only the base connection happens; neither the parent nor the
			// related lists are touched.
			if (unitOfWork == null) return;

			// A loaded parent is connected to the same unit of work. An unloaded one is looked up
			// again by oid through the registry's protocol mapper.
			if (protocol.Extends is Protocol)
			{
				Protocol parentProtocol = (protocol.Extends as Protocol);
				if (parentProtocol.IsLoaded)
					parentProtocol.Connect(unitOfWork);
				else
					// This is to force find parent protocol from database
					parentProtocol = MapperRegistry.Protocol().Find(protocol.Extends.Oid);
			}

			// Each list is connected first and its Load* method then runs again, so every
			// collection gets its loader back with the new connection.
			protocol.StepsList.Connect(unitOfWork);
			LoadSteps(protocol);
			protocol.RecordingProtocolList.Connect(unitOfWork);
			LoadRecordingProtocolSteps(protocol);
			protocol.ReferredProtocolsList.Connect(unitOfWork);
			LoadReferredProtocols(protocol);
			protocol.DerivedProtocolsList.Connect(unitOfWork);
			LoadDerivedProtocols(protocol);
			protocol.TaskList.Connect(unitOfWork);
			LoadTasks(protocol);
			protocol.StartFunctions.Connect(unitOfWork);
			LoadStartFunctions(protocol);
			protocol.ApplicableTypes.Connect(unitOfWork);
			LoadApplicableTypes(protocol);
			protocol.ApplicableConcepts.Connect(unitOfWork);
			LoadApplicableConcepts(protocol);
		}

		/// <summary>
		/// Links come from R_Protocol_applicableTypes for this protocol's oid. The targets resolve
		/// through the item type mapper and share this mapper's Cache.
		/// </summary>
		public void LoadApplicableTypes(Protocol protocol)
		{
			AssociationTableLoader<ItemType> associationLoader
				= new AssociationTableLoader<ItemType>(DataSetHolder, MapperRegistry.ItemType(), Cache);
			associationLoader.Table = ((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.R_Protocol_applicableTypes;
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rProtocol";
			associationLoader.Attach(protocol.ApplicableTypes);
		}

		/// <summary>
		/// Same as LoadApplicableTypes, but over R_Protocol_applicableConcepts, with targets
		/// resolved by the recording concept mapper.
		/// </summary>
		public void LoadApplicableConcepts(Protocol protocol)
		{
			AssociationTableLoader<RecordingConcept> associationLoader
				= new AssociationTableLoader<RecordingConcept>(DataSetHolder, MapperRegistry.RecordingConcept(), Cache);
			associationLoader.Table = ((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.R_Protocol_applicableConcepts;
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rProtocol";
			associationLoader.Attach(protocol.ApplicableConcepts);
		}

		/// <summary>
		/// Steps and recording-protocol steps share CProtocolReferenceTable and are told apart only
		/// by mTypeCode: 'p' for protocol steps and 'r' for recording protocols. Both are keyed by
		/// the owning protocol in rParent.
		/// </summary>
		public void LoadSteps(Protocol protocol)
		{
			AssociationTableLoader<Protocol> associationLoader
				= new AssociationTableLoader<Protocol>(dataSetHolder, MapperRegistry.Protocol(), Cache);
			associationLoader.Table = ((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.CProtocolReferenceTable;
			associationLoader.Filter = "mTypeCode = 'p'";
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rParent";
			associationLoader.loadanyway = false;
			associationLoader.Attach(protocol.StepsList);
		}

		public void LoadRecordingProtocolSteps(Protocol protocol)
		{
			AssociationTableLoader<RecordingProtocol> associationLoader
				= new AssociationTableLoader<RecordingProtocol>(dataSetHolder, MapperRegistry.RecordingProtocol(), Cache);
			associationLoader.Table = ((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.CProtocolReferenceTable;
			associationLoader.Filter = "mTypeCode = 'r'";
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rParent";
			associationLoader.loadanyway = false;
			associationLoader.Attach(protocol.RecordingProtocolList);
		}

		/// <summary>
		/// Same table and 'p' filter as LoadSteps, but matched on rReferredProtocol instead of
		/// rParent. These are the rows in which this protocol is the referenced step.
		/// </summary>
		public void LoadReferredProtocols(Protocol protocol)
		{
			AssociationTableLoader<Protocol> associationLoader
				= new AssociationTableLoader<Protocol>(dataSetHolder, MapperRegistry.Protocol(), Cache);
			associationLoader.Table = PlanningKnownledgeDataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable;
			associationLoader.Filter = "mTypeCode = 'p'";
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rReferredProtocol";
			associationLoader.loadanyway = false;
			associationLoader.Attach(protocol.ReferredProtocolsList);
		}

		/// <summary>
		/// Derived protocols are the CProtocolTable rows whose rExtendsProtocol holds this
		/// protocol's oid, the inverse of the Extends link that DoLoad reads.
		/// </summary>
		public void LoadDerivedProtocols(Protocol protocol)
		{
			CollectionLoader<Protocol> associationLoader
				= new CollectionLoader<Protocol>(MapperRegistry.Protocol(), Cache);
			associationLoader.CollectionSort = "rExtendsProtocol";
			associationLoader.Reference = protocol.Oid;
			associationLoader.Table = PlanningKnownledgeDataSetHolder.PlanningKnownledgeData.CProtocolTable;
			associationLoader.Attach(protocol.DerivedProtocolsList);
		}

		/// <summary>
		/// Task rows live in the planning dataset owned by the task mapper, so the table comes from
		/// TaskCore's holder, not this mapper's.
		/// </summary>
		public void LoadTasks(Protocol protocol)
		{
			CollectionLoader<ITask> taskLoader = new CollectionLoader<ITask>(MapperRegistry.TaskCore(), Cache);


			taskLoader.StoredProcedure ="SPXBMR_FindTaskByProtocol";
			taskLoader.Reference = protocol.Oid;
			taskLoader.Table = ((PlanningDataSetHolder) MapperRegistry.TaskCore().DataSetHolder).PlanningData.CTaskTable;
			taskLoader.CollectionSort = "rProtocol";

			taskLoader.Attach(protocol.TaskList);
		}

		/// <summary>
		/// The link table belongs to the start function mapper's dataset and is named as a string.
		/// One stored procedure is given for the link rows and another for the StartFunction rows
		/// they point to.
		/// </summary>
		public void LoadStartFunctions(Protocol protocol)
		{
			AssociationTableLoader<StartFunction> associationLoader
			= new AssociationTableLoader<StartFunction>(MapperRegistry.StartFunction().DataSetHolder, MapperRegistry.StartFunction(), Cache);
			associationLoader.TableName = "R_StartFunction_protocol";
			associationLoader.StoredProcedure = "SPXBMR_StartFunction_protocol";
			associationLoader.TargetStoredProcedure = "SPXBMR_StartFunctions";
			associationLoader.TargetTableName = "StartFunction";
			associationLoader.Reference = protocol.Oid;
			associationLoader.CollectionSort = "rProtocol";
			associationLoader.Attach(protocol.StartFunctions);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{

			base.Save(obj, row);
			Protocol protocol = (Protocol)obj;
			CProtocol protocolRow = (CProtocol) row;

			protocolRow.mName = protocol.Name;
			protocolRow.mName2 = protocol.ShortName;
			protocolRow.mName3 = protocol.EvenShorterName;
			protocolRow.mDescription = protocol.Description;
			protocolRow.mCode = protocol.Code;
			// Stamping TypeCode is what lets FindInDataSet return this row to a mapper of the same
			// kind.
			protocolRow.mTypeCode = TypeCode;			
			protocolRow.mOccurence = protocol.ProtocolOccurrence.ToString();
			protocolRow.mIsTopProtocol = protocol.IsTopProtocol;
			Protocol parentProtocol = protocol.Extends as Protocol;
			// With no Protocol parent, the column is set to null explicitly, so clearing Extends
			// also clears a parent stored earlier.
			if (parentProtocol != null)
			{
				protocolRow.rExtendsProtocol = parentProtocol.Oid;
			}
			else
			{
				protocolRow.SetrExtendsProtocolNull();
			}

			protocolRow.mSimpleProperties = protocol.SimplePropertiesXml;

			// A list that was never loaded keeps its link rows as they are. Delete must run before
			// Add, because Add looks among the deleted rows for ones to revive.
			if (protocol.StepsList.IsLoaded)
			{
				DeleteStep(protocol);
				AddStep(protocol);
			}
			if (protocol.RecordingProtocolList.IsLoaded)
			{
				DeleteRecordingProtocolStep(protocol);
				AddRecordingProtocolStep(protocol);
			}

			if (protocol.StartFunctions.IsLoaded)
			{
				DeleteStartFunctionReference(protocol);
				AddStartFunctionReference(protocol);
			}

			if (protocol.ApplicableTypes.IsLoaded)
			{
				DeleteApplicableTypes(protocol);
				AddApplicableTypes(protocol);
			}

			if (protocol.ApplicableConcepts.IsLoaded)
			{
				DeleteApplicableConcepts(protocol);
				AddApplicableConcepts(protocol);
			}
		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect(obj);

			Protocol protocol = obj as Protocol;
			// Mirrors Connect: after the base call, a parent that is still connected is
			// disconnected, and then every related list is.
			if (protocol.Extends is Protocol)
			{
				Protocol parentProtocol = (protocol.Extends as Protocol);
				if (parentProtocol.IsConnected)
					parentProtocol.Disconnect();
			}

			protocol.StepsList.Disconnect();
			protocol.RecordingProtocolList.Disconnect();
			protocol.ReferredProtocolsList.Disconnect();
			protocol.DerivedProtocolsList.Disconnect();
			protocol.TaskList.Disconnect();
			protocol.StartFunctions.Disconnect();
			protocol.ApplicableTypes.Disconnect();
			protocol.ApplicableConcepts.Disconnect();
		}

		void DeleteApplicableTypes(Protocol protocol)
		{
			DataRow[] ApplicableItemTypeRows = Protocol_applicableItemTypesRows(protocol.Oid);
			foreach (DataRow referenceRow in ApplicableItemTypeRows)
				referenceRow.Delete();
		}

		DataRow[] Protocol_applicableItemTypesRows(Guid oid)
		{
			return FindRows(oid, "rProtocol", DataSetHolder.DataSet.Tables["R_Protocol_applicableTypes"]);
		}

		/// <summary>
		/// RejectChanges turns a row deleted earlier in this Save back into its prior state, so a
		/// link that did not change causes no delete and insert at update time. Only rows that
		/// existed before the delete can be revived, because deleting a row still in the Added
		/// state removes it from the table outright.
		/// </summary>
		void AddApplicableTypes(Protocol protocol)
		{
			foreach (ItemType itemType in protocol.ApplicableTypes)
			{
				DataRow row =
					FindDeletedRow(protocol.Oid, "rProtocol", itemType.Oid, "rApplicableTypes",
					               DataSetHolder.DataSet.Tables["R_Protocol_applicableTypes"]);
				if (row != null)
				{
					row.RejectChanges();
				}
				else
				{
					DataRow appItemTypeRow = DataSetHolder.DataSet.Tables["R_Protocol_applicableTypes"].NewRow();
					appItemTypeRow["rProtocol"] = protocol.Oid;
					appItemTypeRow["rApplicableTypes"] = itemType.Oid;
					// The row records the type code of the mapper that handles this particular
					// item type.
					appItemTypeRow["mTypeCode"] = MapperRegistry.ItemType().MapperFor(itemType).TypeCode;
					DataSetHolder.DataSet.Tables["R_Protocol_applicableTypes"].Rows.Add(appItemTypeRow);
				}
			}
		}

		void DeleteApplicableConcepts(Protocol protocol)
		{
			DataRow[] applicableConceptRows = Protocol_applicableConceptsRows(protocol.Oid);
			foreach (DataRow referenceRow in applicableConceptRows)
				referenceRow.Delete();
		}

		DataRow[] Protocol_applicableConceptsRows(Guid oid)
		{
			return FindRows(oid, "rProtocol", DataSetHolder.DataSet.Tables["R_Protocol_applicableConcepts"]);
		}

		/// <summary>
		/// Same revive-or-insert pattern as AddApplicableTypes; the target column here is
		/// rApplicableConcept.
		/// </summary>
		void AddApplicableConcepts(Protocol protocol)
		{
			foreach (RecordingConcept concept in protocol.ApplicableConcepts)
			{
				DataRow row =
					FindDeletedRow(protocol.Oid, "rProtocol", concept.Oid, "rApplicableConcept",
					               DataSetHolder.DataSet.Tables["R_Protocol_applicableConcepts"]);
				if (row != null)
				{
					row.RejectChanges();
				}
				else
				{
					DataRow appConceptRow = DataSetHolder.DataSet.Tables["R_Protocol_applicableConcepts"].NewRow();
					appConceptRow["rProtocol"] = protocol.Oid;
					appConceptRow["rApplicableConcept"] = concept.Oid;
					appConceptRow["mTypeCode"] = MapperRegistry.RecordingConcept().MapperFor(concept).TypeCode;
					DataSetHolder.DataSet.Tables["R_Protocol_applicableConcepts"].Rows.Add(appConceptRow);
				}
			}
		}

		/// <summary>
		/// Removes every link row this protocol takes part in: its own steps of both kinds, rows
		/// that refer to it as a step, start-function links, and applicable types and concepts.
		/// </summary>
		public override void Delete(IBusinessObject obj)
		{
			base.Delete(obj);
			Protocol protocol = (Protocol) obj;
			DeleteStep(protocol);
			DeleteRecordingProtocolStep(protocol);
			DeleteReferredProtocol(protocol);
			DeleteStartFunctionReference(protocol);
			DeleteApplicableTypes(protocol);
			DeleteApplicableConcepts(protocol);
		}

		void DeleteStartFunctionReference(Protocol protocol)
		{
			DataRow[] referenceRows = StartFunction_protocolRows(protocol.Oid);
			foreach (DataRow referenceRow in referenceRows)
				referenceRow.Delete();
		}

		/// <summary>
		/// The start function dataset may not contain the link table. In that case there is nothing
		/// to delete and an empty array is returned.
		/// </summary>
		DataRow[] StartFunction_protocolRows(Guid oid)
		{

			DataSetHolder dataSetHolder = MapperRegistry.StartFunctionDataSetHolder;
			if (dataSetHolder.DataSet.Tables.Contains("R_StartFunction_protocol"))
				return FindRows(oid, "rProtocol", dataSetHolder.DataSet.Tables["R_StartFunction_protocol"]);
			return new DataRow[] {};
		}

		void AddStartFunctionReference(Protocol protocol)
		{
			DataSetHolder dataSetHolder = MapperRegistry.StartFunctionDataSetHolder;
			foreach (StartFunction startFunction in protocol.StartFunctions)
			{
				// The lookup pairs the start function oid under rReferencedStartFunction with the
				// protocol oid under rProtocol, the same columns the new row fills.
				DataRow deletedRow =
						FindDeletedRow(startFunction.Oid, "rReferencedStartFunction", protocol.Oid, "rProtocol",
						               dataSetHolder.DataSet.Tables["R_StartFunction_protocol"]);
				if (deletedRow != null)
				{
					deletedRow.RejectChanges();
				}
				else
				{
					DataRow referenceRow = dataSetHolder.DataSet.Tables["R_StartFunction_protocol"].NewRow();
					referenceRow["rReferencedStartFunction"] = startFunction.Oid;
					referenceRow["rProtocol"] = protocol.Oid;
					dataSetHolder.DataSet.Tables["R_StartFunction_protocol"].Rows.Add(referenceRow);
				}
			}
		}

		void DeleteStep(Protocol protocol)
		{
			DataRow[] referenceRows = StepRows(protocol.Oid);
			foreach (DataRow referenceRow in referenceRows)
				referenceRow.Delete();
		}

		/// <summary>
		/// Only rows with this oid in rParent and mTypeCode 'p' are matched, so DeleteStep leaves
		/// the recording-protocol steps in the same table alone.
		/// </summary>
		DataRow[] StepRows(Guid oid)
		{
			return FindRows(
				oid, "rParent", "p", "mTypeCode",
				((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.CProtocolReferenceTable);
		}

		/// <summary>
		/// A step linked before this Save gets its deleted row revived and keeps its original
		/// C_OID. Only steps new to the list get a fresh row with a new C_OID, mParentVersionNo 0
		/// and the current user.
		/// </summary>
		void AddStep(Protocol protocol)
		{
			PlanningKnownledgeDataSetHolder dataSetHolder = (PlanningKnownledgeDataSetHolder) this.dataSetHolder;
			foreach ( Protocol step  in   protocol.Steps.Values )
			{
				DataRow deletedRow =
						FindDeletedRow(protocol.Oid, "rParent", step.Oid, "rReferredProtocol",
						                dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable);
				if (deletedRow != null)
				{
					deletedRow.RejectChanges();
				}
				else
				{
					CProtocolReference referenceRow =
						dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
					referenceRow.rParent = protocol.Oid;
					referenceRow.rReferredProtocol = step.Oid;
					referenceRow.mTypeCode = "p";
					referenceRow.mParentVersionNo = 0;
					referenceRow.C_UID	= MapperRegistry.User;
					referenceRow.C_OID = Guid.NewGuid();
					dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.Rows.Add(referenceRow);
				}
			}
		}

		void DeleteRecordingProtocolStep(Protocol protocol)
		{
			DataRow[] referenceRows = RecordingProtocolStepRows(protocol.Oid);
			foreach (DataRow referenceRow in referenceRows)
				referenceRow.Delete();
		}

		/// <summary>
		/// The 'r' counterpart of StepRows, used by DeleteRecordingProtocolStep.
		/// </summary>
		DataRow[] RecordingProtocolStepRows(Guid oid)
		{
			return FindRows(
				oid, "rParent", "r", "mTypeCode",
				((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.CProtocolReferenceTable);
		}

		/// <summary>
		/// Same as AddStep, but walks RecordingProtocols and writes mTypeCode 'r'.
		/// </summary>
		void AddRecordingProtocolStep(Protocol protocol)
		{
			PlanningKnownledgeDataSetHolder dataSetHolder = (PlanningKnownledgeDataSetHolder) this.dataSetHolder;
			foreach (RecordingProtocol recProtocol in protocol.RecordingProtocols.Values)
			{
				DataRow deletedRow =
						FindDeletedRow(protocol.Oid, "rParent", recProtocol.Oid, "rReferredProtocol",
						                dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable);
				if (deletedRow != null)
				{
					deletedRow.RejectChanges();
				}
				else
				{
					CProtocolReference referenceRow =
						dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
					referenceRow.rParent = protocol.Oid;
					referenceRow.rReferredProtocol = recProtocol.Oid;
					referenceRow.mTypeCode = "r";
					referenceRow.mParentVersionNo = 0;
					referenceRow.C_UID	= MapperRegistry.User;
					referenceRow.C_OID = Guid.NewGuid();
					dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.Rows.Add(referenceRow);
				}
			}
		}

		void DeleteReferredProtocol(Protocol protocol)
		{
			DataRow[] referenceRows = ReferredProtocolRows(protocol.Oid);
			foreach (DataRow referenceRow in referenceRows)
				referenceRow.Delete();
		}

		/// <summary>
		/// Matches on rReferredProtocol with no mTypeCode filter, so both 'p' and 'r' rows that
		/// point at this protocol are found.
		/// </summary>
		DataRow[] ReferredProtocolRows(Guid oid)
		{
			return FindRows(
				oid, "rReferredProtocol",
				((PlanningKnownledgeDataSetHolder) dataSetHolder).PlanningKnownledgeData.CProtocolReferenceTable);
		}

		void AddReferredProtocol(Protocol protocol)
		{
			PlanningKnownledgeDataSetHolder dataSetHolder = (PlanningKnownledgeDataSetHolder) this.dataSetHolder;
			foreach (Protocol referredP in protocol.ReferredProtocols.Values)
			{
				DataRow deletedRow =
						FindDeletedRow(referredP.Oid, "rParent", protocol.Oid, "rReferredProtocol",
						                dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable);
				if (deletedRow != null)
				{
					deletedRow.RejectChanges();
				}
				else
				{
					CProtocolReference referenceRow =
						dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
					referenceRow.rParent = referredP.Oid;
					referenceRow.rReferredProtocol = protocol.Oid;
					referenceRow.mTypeCode = "p";
					referenceRow.C_UID = MapperRegistry.User;
					referenceRow.C_OID = Guid.NewGuid();
					dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.Rows.Add(referenceRow);
				}
			}

			foreach (RecordingProtocol referredP in protocol.RecordingProtocolList)
			{
				DataRow deletedRow =
						FindDeletedRow(referredP.Oid, "rParent", protocol.Oid, "rReferredProtocol",
						                dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable);
				if (deletedRow != null)
				{
					deletedRow.RejectChanges();
				}
				else
				{
					CProtocolReference referenceRow =
						dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.NewCProtocolReference();
					referenceRow.rParent = referredP.Oid;
					referenceRow.rReferredProtocol = protocol.Oid;
					referenceRow.mTypeCode = "r";
					referenceRow.C_UID = MapperRegistry.User;
					referenceRow.C_OID = Guid.NewGuid();
					dataSetHolder.PlanningKnownledgeData.CProtocolReferenceTable.Rows.Add(referenceRow);
				}
			}
		}
	}
}
