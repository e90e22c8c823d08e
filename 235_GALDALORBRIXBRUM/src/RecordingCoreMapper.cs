/*
 * Maps the core part of a recording between a RecordingCore object and its CRecording data row, in
 * both directions. DoLoad copies the scalar columns and splits the stored name into number and
 * name. It then resolves referenced objects through the shared MapperRegistry and loads
 * accountabilities, assessments and the item collection. Save writes the same fields back, clears
 * the row's kind flags, and rebuilds the item links in two forms: as rows in the RRecording_items
 * table and as a packed byte array in the row's mItems column. The Table value set during DoLoad
 * names the association tables and stored procedures used afterward, so it must be assigned before
 * those loaders run.
 */
using System;
using System.Data;
using System.IO;
using GALDALOR.BRIX.BRUM.DA;
using static GALDALOR.BRIX.BRUM.DA.RecordingData;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for RecordingCoreMapper.
	/// </summary>
	public class RecordingCoreMapper : AbstractRecordingMapper
	{
		/// <summary>
		/// Hides the base class constant with this mapper's own code; TypeCode exposes it to
		/// lookups through the registry.
		/// </summary>
		public new const string TYPE_CODE = "rc";
		public override string TypeCode { get { return TYPE_CODE; } }

		/// <summary>
		/// Reads and writes the location geometry held in the same recording row; it is created
		/// once per mapper from the shared registry.
		/// </summary>
		private GeometryMapper geoMapper;
		
		public RecordingCoreMapper(DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
			geoMapper = new GeometryMapper(mapperRegistry);
		}

		/// <summary>
		/// Resolves an oid to its core. AbstractFind may yield either a RecordingCore or a
		/// RecordingRole, and a role is unwrapped through its Core property, so the replacement
		/// lookups in DoLoad get a core object either way.
		/// </summary>
		public RecordingCore Find(Guid oid)
		{
			Recording aRecording = AbstractFind(oid) as Recording;
			return aRecording as RecordingCore == null ? (aRecording as RecordingRole).Core : aRecording as RecordingCore;
		}
		
		public override ItemList<IBusinessObject> Find() 
		{
			throw new System.Exception ("The method or operation is not implemented.");
		}
		
		/// <summary>
		/// Creates only an empty core bound to the registry's unit of work; its fields are filled
		/// later by DoLoad.
		/// </summary>
		public override IBusinessObject CreateBusinessObject(Guid oid) 
		{
			return new RecordingCore(oid, MapperRegistry.UnitOfWork);
		}
		
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
			RecordingCore recordingCore = (RecordingCore)obj;
			CRecording aRecording = (CRecording)row;
			
			string mySplitter = ";";
			char[] splitter = mySplitter.ToCharArray();

			// The stored name may carry a number prefix separated by a semicolon. For "A12;Pump
			// leak" the split yields two parts, so Number becomes "A12" and Name becomes "Pump
			// leak". A name without a semicolon, or with two or more such as "a;b;c", is kept
			// whole as Name, and Number is left untouched.
			string[] resultLine = aRecording.mName.Split(splitter);

			if (resultLine.Length == 2) {
				recordingCore.Number = resultLine[0];
				recordingCore.Name = resultLine[1];
			} else {
				recordingCore.Name = aRecording.mName;
			}
			
			recordingCore.IsPrimary = aRecording.mIsPrimary;
			// Description comes from the generic string value column and is copied only when that
			// column is not null.
			if (!aRecording.IsmStringValueNull())
				recordingCore.Description = aRecording.mStringValue;

			recordingCore.NonConformity = aRecording.mIsNonConformity;
			// Location is rebuilt by the geometry mapper from columns of this same row.
			recordingCore.Location = geoMapper.Load(aRecording);
			recordingCore.PmodRef = aRecording.mPmodRef;

			if (!aRecording.IsmLocationName1Null())
				recordingCore.LocationName1 = aRecording.mLocationName1;
			if (!aRecording.IsmLocationName2Null())
				recordingCore.LocationName2 = aRecording.mLocationName2;

			// Each reference column is resolved only when it is not null, through the mapper for
			// the referenced kind; a null column leaves the property as the new object had it.
			if (!aRecording.IsrRecordedByNull())
				recordingCore.RecordedBy = MapperRegistry.Party().Find(aRecording.rRecordedBy);
			if (!aRecording.IsrItemNull())
				recordingCore.Target = MapperRegistry.FindByTypeCode(aRecording.rItem, aRecording.mItem_TypeCode) as IRecordable;
			if (!aRecording.IsrTaskNull())
				recordingCore.Task = MapperRegistry.TaskCore().Find(aRecording.rTask);
			if (!aRecording.IsrFollowUpNull())
				recordingCore.FollowUpTask = MapperRegistry.TaskCore().Find(aRecording.rFollowUp);
			if (!aRecording.IsrProtocolNull())
				recordingCore.RecordingProtocol = MapperRegistry.RecordingProtocol().Find(aRecording.rProtocol); 
			
			recordingCore.RecordedOn = aRecording.mRecordedOn;

			if (!aRecording.IsmValidityEndedOnNull()) 
			{
				recordingCore.ValidUntil = aRecording.mValidityEndedOn;
			}

			// Replacement, replaced and rejected links point at other recordings and go through
			// the RecordingCore mapper, whose Find unwraps any role to its core.
			if (!aRecording.IsrReplacementNull()) 
			{
				recordingCore.Replacement = MapperRegistry.RecordingCore().Find(aRecording.rReplacement);
			}

			if (!aRecording.IsrReplacedNull()) 
			{
				recordingCore.Replaced = MapperRegistry.RecordingCore().Find(aRecording.rReplaced);
			}

			if (!aRecording.IsrRejectedNull()) 
			{
				recordingCore.Rejected = MapperRegistry.RecordingCore().Find(aRecording.rRejected);
			}

			// Any exception while reading the attachment flag falls back to false rather than
			// aborting the load.
			try
			{
				recordingCore.HasAttachment = aRecording.mHasAttachment;
			}
			catch
			{
				recordingCore.HasAttachment = false;
			}

			// Must be set before the loaders below, which build table and procedure names from it,
			// for example "RRecording_accountability" and "SPXBMR_Accountability_Recording".
			recordingCore.Table = "Recording";

			// Property XML is parsed only when the column holds non-empty text; otherwise
			// Properties keeps whatever it held before.
			if (!aRecording.IsmPropertiesNull() && aRecording.mProperties.Length > 0)
				recordingCore.Properties.LoadXml(aRecording.mProperties);

			LoadAccountabilities(recordingCore);
			LoadAssessments(recordingCore);
			LoadItems(recordingCore, aRecording);
		}

		public override void Save(IBusinessObject obj, DataRow row) 
		{
			// The base save runs first; the core fields below are then written over the same row.
			base.Save (obj, row);

			RecordingCore recordingCore = (RecordingCore)obj;
			CRecording aRecording = (CRecording)row;

			// Recombines number and name in the form DoLoad splits. With Number "A12" and Name
			// "Pump leak" the row gets "A12;Pump leak", and an empty Number stores the bare name.
			// Results longer than 80 characters are cut to their first 79.
			aRecording.mName = recordingCore.Number.Length > 0 ? recordingCore.Number + ";" + recordingCore.Name : recordingCore.Name;
			if (aRecording.mName.Length > 80)
				aRecording.mName = aRecording.mName.Substring(0,79);

			aRecording.mStringValue = recordingCore.Description;
			aRecording.mIsNonConformity = recordingCore.NonConformity;

			// Clears every kind flag. RecordingMapper.Save calls this before the role mappers, and
			// RecordingMapper.DoLoad decides which roles to attach from these flags; only
			// mIsAssociatedRecording is set again in this method.
			aRecording.mIsAbsence = false;
			aRecording.mIsActiveRecording = false;
			aRecording.mIsAssociatedRecording = false;
			aRecording.mIsHypothesis = false;
			aRecording.mIsMeasurement = false;
			aRecording.mIsPresence = false;
			aRecording.mIsProjection = false;
			aRecording.mIsQualitativeRecording = false;
			aRecording.mIsRejected = false;			
			
			aRecording.mIsPrimary = recordingCore.IsPrimary;
			aRecording.mPmodRef = recordingCore.PmodRef;
			aRecording.mLocationName1 = recordingCore.LocationName1;
			aRecording.mLocationName2 = recordingCore.LocationName2;

			// A null Properties object becomes a database null; otherwise its full XML text is
			// stored.
			if (recordingCore.Properties == null)
				aRecording.SetmPropertiesNull();
			else
				aRecording.mProperties = recordingCore.Properties.OuterXml;

			// Location columns are written only when a location exists, so a null location leaves
			// earlier geometry values in the row.
			if (recordingCore.Location != null)
			{
				geoMapper.Save(recordingCore.Location, aRecording);
			}			
			
			aRecording.mRecordedOn = recordingCore.RecordedOn;

			// A recording that is still valid has no validity end; an expired one stores
			// ValidUntil.
			if (recordingCore.IsValid())
				aRecording.SetmValidityEndedOnNull();
			else 
			{
				aRecording.mValidityEndedOn = recordingCore.ValidUntil;
				if (recordingCore.Replacement != null)
					aRecording.rReplacement = recordingCore.Replacement.Oid;
			}
			// These reference columns for replacement chains and rejection are written only when
			// set and are not cleared here.
			if (recordingCore.Replaced != null)
				aRecording.rReplaced = recordingCore.Replaced.Oid;
			if (recordingCore.Replacement != null)
				aRecording.rReplacement = recordingCore.Replacement.Oid;
			if (recordingCore.Rejected != null)
				aRecording.rRejected = recordingCore.Rejected.Oid;
			// The target's type code comes from the mapper registered under the target's runtime
			// type name, so DoLoad can later pass it to FindByTypeCode.
			if (recordingCore.Target != null)
			{
				aRecording.rItem = recordingCore.Target.Oid;
				aRecording.mItem_TypeCode = MapperRegistry.Mapper(recordingCore.Target.GetType().ToString()).TypeCode;
			}
			// Unlike the chain references above, these four references are set to database null
			// when absent.
			if (recordingCore.RecordedBy != null)
				aRecording.rRecordedBy = recordingCore.RecordedBy.Oid;
			else
				aRecording.SetrRecordedByNull();
			if (recordingCore.Task != null)
				aRecording.rTask = recordingCore.Task.Oid;
			else
				aRecording.SetrTaskNull();
			if (recordingCore.FollowUpTask != null)
				aRecording.rFollowUp = recordingCore.FollowUpTask.Oid;
			else
				aRecording.SetrFollowUpNull();
			if (recordingCore.RecordingProtocol != null)
				aRecording.rProtocol = recordingCore.RecordingProtocol.Oid;
			else
				aRecording.SetrProtocolNull();

			if (recordingCore.IsAssociatedRecording()) 
				aRecording.mIsAssociatedRecording = true;

			aRecording.mHasAttachment = recordingCore.HasAttachment;

			// Item links are rewritten in full. Existing link rows for this recording are deleted,
			// one row per current item is added, and the packed mItems bytes are rebuilt; without
			// the delete step, stale and duplicate link rows would remain.
			DeleteItems(recordingCore);
			AddItems(recordingCore);
			SetItems(recordingCore, aRecording);
		}

		#region Private methods
		/// <summary>
		/// Loads accountabilities of recording
		/// </summary>
		/// <param name="recordingCore"></param>
		private void LoadAccountabilities(RecordingCore recordingCore) 
		{
			// Accountabilities live in the accountability mapper's dataset, so the loader reads
			// from that mapper's holder, keyed by this recording's oid, and is attached to the
			// Accountabilities collection.
			AssociationTableLoader<Accountability> test = new AssociationTableLoader<Accountability>(MapperRegistry.Accountability().DataSetHolder, MapperRegistry.Accountability(), Cache);
			test.Table = MapperRegistry.Accountability().DataSetHolder.DataSet.Tables[ string.Format("R{0}_accountability", recordingCore.Table) ];
			test.StoredProcedure = "SPXBMR_Accountability_" + recordingCore.Table;
			test.Reference = recordingCore.Oid;
			test.CollectionSort = "rRecording";
			test.Attach(recordingCore.Accountabilities);
		}
	
		/// <summary>
		/// Loads assessments of recording
		/// </summary>
		/// <param name="recordingCore"></param>
		public void LoadAssessments(RecordingCore recordingCore) 
		{
			// Assessments are recordings themselves, so this loader uses this mapper's own holder
			// with the RecordingCore mapper. For Table "Recording" it reads
			// "RRecording_assessment" via "SPXBMR_RecordingAssessment".
			AssociationTableLoader<IRecording> test = new AssociationTableLoader<IRecording>(DataSetHolder,MapperRegistry.RecordingCore(), Cache);
			test.Table = DataSetHolder.DataSet.Tables[ string.Format("R{0}_assessment", recordingCore.Table) ];
			test.StoredProcedure = "SPXBMR_" + recordingCore.Table + "Assessment";
			test.Reference = recordingCore.Oid;
			test.CollectionSort = "rBasis";
			test.Attach(recordingCore.Assessments);
		}

		/// <summary>
		/// Loads items of recording
		/// </summary>
		/// <param name="recordingCore"></param>
		/// <param name="recRow"></param>
		public void LoadItems(RecordingCore recordingCore, CRecording recRow) 
		{
			// The collection is marked as loading for the duration and marked as loaded on both
			// paths, so a null mItems column still yields a loaded, empty collection.
			recordingCore.Items.MarkLoading();

			if (recRow.IsmItemsNull()) 
			{
				recordingCore.Items.MarkLoaded();
			} 
			else 
			{
				// mItems holds item oids packed back to back, 16 bytes each, in the layout
				// SetItems writes.
				byte[] bytes = NormalizeBytes(recRow.mItems, 16);

				using (MemoryStream ms = new MemoryStream(bytes, false)) 
				{
					BinaryReader br = new BinaryReader(ms);

					// Integer division sets the count: 48 bytes give three oids, and a trailing
					// partial block is not read.
					for (int i = 0; i < ms.Length / 16; i++) 
					{
						byte[] guid = br.ReadBytes(16);
						Guid guidGuid = new Guid(guid);
						// Every item is resolved with the recording's single mItem_TypeCode.
						Item item = MapperRegistry.Item().FindByTypeCode(guidGuid, recRow.mItem_TypeCode);
						recordingCore.Items.Add(item);
						// Each item subscribes to the recording's change notifications, so its
						// AggregateStatus runs when the recording raises NotifyChange.
						recordingCore.NotifyChange += new Recording.NotifyChangedEventHandler(item.AggregateStatus);
					}
				}
				
				recordingCore.Items.MarkLoaded();
			}
		}		

		/// <summary>
		/// Deletes given items
		/// </summary>
		/// <param name="r"></param>
		private void DeleteItems(RecordingCore r) 
		{
			// DataRow.Delete marks saved rows for deletion in the dataset, while rows added but
			// never saved are removed outright.
			foreach (DataRow itemRow in ItemRows(r)) 
			{
				itemRow.Delete();
			}
		}

		/// <summary>
		/// Find datarows
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		private DataRow[] ItemRows(RecordingCore r) 
		{
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;
			// For Table "Recording" this is the RRecording_items table, filtered on rRecording
			// equal to the recording's oid.
			return FindRows(r.Oid, "rRecording", dsh.RecordingData.Tables[ "R" + r.Table + "_items"]);
		}

		/// <summary>
		/// Adds dataset row to given recording
		/// </summary>
		/// <param name="recordingCore"></param>
		private void AddItems(RecordingCore recordingCore) 
		{
			RecordingDataSetHolder dsh = (RecordingDataSetHolder)dataSetHolder;
			// Adds one link row per item in the current collection, written directly to
			// RRecording_items, the table ItemRows searches when Table is "Recording".
			foreach (Item item in recordingCore.Items.Data.Values) 
			{
				RRecording_itemsRow row = dsh.RecordingData.RRecording_items.NewRRecording_itemsRow();
				row.rRecording = recordingCore.Oid;
				row.rItem = item.Oid;
				dsh.RecordingData.RRecording_items.Rows.Add(row);
			}
		}

		/// <summary>
		/// Set the items collection of given recording
		/// </summary>
		/// <param name="recordingCore"></param>
		/// <param name="recRow"></param>
		private void SetItems(RecordingCore recordingCore, CRecording recRow) 
		{
			// Builds the inverse of LoadItems. Each oid's 16 bytes are appended in collection
			// order, so two items give a 32-byte array, and that array replaces the row's mItems.
			using (MemoryStream ms = new MemoryStream()) 
			{
				BinaryWriter bw = new BinaryWriter(ms);

				foreach (Item item in recordingCore.Items.Data.Values)
					bw.Write(item.Oid.ToByteArray());

				// The writer is flushed before rewinding so that every written byte is in the
				// stream when it is read back in full.
				bw.Flush();

				ms.Position = 0;

				BinaryReader br = new BinaryReader(ms);
				recRow.mItems = br.ReadBytes((int)ms.Length);
			}
		}
		#endregion
	}
}
