/*
 * Maps phenomena, which are recording concepts tagged with type code "p", between business objects
 * and CRecordingConcept rows. Beyond the concept columns it stores a phenomenon-type reference, a
 * colour and an optional real-valued range kept as two bound columns. Lookups by name try the data
 * set, the identity map, new unsaved objects and finally a fill of the data set. Connect and
 * Disconnect follow the base step by attaching or detaching the phenomenon type.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;
	using static GALDALOR.BRIX.BRUM.DA.RecordingKnownledgeData;


	/// <summary>
	/// Summary description for PhenomenonMapper.
	/// </summary>
	public class PhenomenonMapper : RecordingConceptMapper, IPhenomenonFinder
	{
		public const string TYPE_CODE = "p";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public PhenomenonMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new Phenomenon(oid, this.MapperRegistry.UnitOfWork); 
		}

		public Phenomenon Find(System.Guid oid)
		{
			Phenomenon phenomenon = (Phenomenon) AbstractFind(oid);
			return phenomenon;		
		}

		/// <summary>
		/// The lookup order is a data-set row by name, then the already loaded instance for that
		/// row's C_OID, otherwise a new one built from the row; then unsaved new objects; then, if
		/// the data set was never filled, Fill and a restart of the whole lookup.
		/// </summary>
		public Phenomenon Find(string name)
		{
			Phenomenon phenomenon = null;
			DataRowView rowView = FindInDataSet(name);
			if (rowView != null)
			{
				// Checking the identity map first returns the instance already in use instead of
				// building a second object for the same Oid.
				Guid oid = (Guid)rowView["C_OID"];
				phenomenon = this.MapperRegistry.UnitOfWork.LoadedMap[oid] as Phenomenon;
				if (phenomenon != null)
					return phenomenon;
				return (this.Find(rowView.Row) as Phenomenon);
			}

			phenomenon = FindInNewObjects(name) as Phenomenon;
			if (phenomenon != null)
				return phenomenon;

			// Fill runs at most while Filled is false; with Filled true a name that matches
			// nothing returns null.
			if (!this.RecordingKnownledgeDataSetHolder.Filled)
			{
				this.RecordingKnownledgeDataSetHolder.Fill();
				return this.Find(name);
			}
			
			return null;
			
		}

		public override ItemList<IBusinessObject> Find()
		{
			ItemList<IBusinessObject> res = new ItemList<IBusinessObject>();
			RecordingKnownledgeDataSetHolder dataSetHolderX = (RecordingKnownledgeDataSetHolder) this.DataSetHolder;
			dataSetHolderX.Fill();

			foreach (DataRow row in this.Table.Rows) 
			{
				// The table holds rows of several type codes, so only rows marked "p" are turned
				// into phenomena.
				if ((string) row["mTypeCode"] == PhenomenonMapper.TYPE_CODE)
					res.Add(this.AbstractFind((Guid)row["C_OID"]));
			}
			return res;
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			Phenomenon phenomenon = (Phenomenon) obj;
			CRecordingConcept recordingConcept = (CRecordingConcept) row;
			recordingConcept.rPhenomenonType = phenomenon.PhenomenonType.Oid;
			recordingConcept.mColor = phenomenon.Color;
			// Bounds are written only for a RealRange; any other range leaves both bound columns
			// untouched.
			if (phenomenon.ApplicableRange is Phenomenon.RealRange)
			{
				recordingConcept.mRealUpperBound = ((Phenomenon.RealRange)phenomenon.ApplicableRange).UpperBound;
				recordingConcept.mRealLowerBound = ((Phenomenon.RealRange)phenomenon.ApplicableRange).LowerBound;
			}
		}


		/// <summary>
		/// The phenomenon's own fields are set before base.DoLoad here, the reverse of the order
		/// used in Save.
		/// </summary>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			Phenomenon phenomenon = (Phenomenon) obj;
			CRecordingConcept recordingConcept = (CRecordingConcept) row;
			phenomenon.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(recordingConcept.rPhenomenonType);
			if (!recordingConcept.IsmColorNull())
				phenomenon.Color = recordingConcept.mColor;
			// A range is built only when both bounds are present, since the non-short-circuit &
			// runs both null checks; for example lower 0.0 with a null upper bound leaves
			// ApplicableRange unchanged.
			if (!recordingConcept.IsmRealLowerBoundNull() & !recordingConcept.IsmRealUpperBoundNull())
			{
				phenomenon.ApplicableRange = new Phenomenon.RealRange(recordingConcept.mRealLowerBound, recordingConcept.mRealUpperBound);
			}
			base.DoLoad(obj, row);
		}

		public override void Connect(IBusinessObject obj)
		{
			base.Connect (obj);

			Phenomenon phenomenon = obj as Phenomenon;
			IUnitOfWork workX = obj.UnitOfWork;

			if (workX == null)
				return;

			if (phenomenon.PhenomenonType != null)
			{
				// The current phenomenon type is attached first and then replaced by the finder's
				// instance for the same Oid.
				phenomenon.PhenomenonType.Connect(workX);
				phenomenon.PhenomenonType = this.MapperRegistry.PhenomenonType().Find(phenomenon.PhenomenonType.Oid);
			}

		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect (obj);

			Phenomenon phenomenon = obj as Phenomenon;
			if (phenomenon.PhenomenonType != null)
				phenomenon.PhenomenonType.Disconnect();
		}
	}
}
