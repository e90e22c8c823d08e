/*
 * Maps generic recording concepts with type code "r", and serves as the base of the phenomenon
 * mapper. Lookup by Oid goes through the shared AbstractFind; lookup by name tries the data set,
 * then the loaded instance for the row's Oid, then new unsaved objects, then fills the data set
 * once. Save and DoLoad add nothing to the base mapper.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;

	/// <summary>
	/// Summary description for RecordingConceptMapper.
	/// </summary>
	public class RecordingConceptMapper : AbstractRecordingConceptMapper, IRecordingConceptFinder
	{
		public const string TYPE_CODE = "r";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public RecordingConceptMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
			: base(dataSetHolder, mapperRegistry)
		{
		}

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new RecordingConcept(oid, this.MapperRegistry.UnitOfWork); 
		}

		public RecordingConcept Find(System.Guid oid)
		{
			RecordingConcept recordingConcept = (RecordingConcept) AbstractFind(oid);
			return recordingConcept;		
		}

		/// <summary>
		/// The same lookup order as PhenomenonMapper.Find(string): data-set row, identity map entry
		/// for its C_OID or a new object from the row, unsaved new objects, then Fill and a full
		/// retry.
		/// </summary>
		public RecordingConcept Find(string name)
		{
			RecordingConcept recordingConcept = null;
			DataRowView rowView = FindInDataSet(name);
			if (rowView != null)
			{
				Guid oid = (Guid)rowView["C_OID"];
				// Returning the identity map entry keeps one instance per Oid instead of loading
				// the row again.
				recordingConcept = this.MapperRegistry.UnitOfWork.LoadedMap[oid] as RecordingConcept;
				if (recordingConcept != null)
					return recordingConcept;
				return this.Find(rowView.Row) as RecordingConcept;
			}

			recordingConcept = FindInNewObjects(name);
			if (recordingConcept != null)
				return recordingConcept;

			// Once Filled is true, a name that matches nothing ends in null without another fill.
			if (!this.RecordingKnownledgeDataSetHolder.Filled)
			{
				this.RecordingKnownledgeDataSetHolder.Fill();
				return this.Find(name);
			}
			
			return null;
			
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
		}

	}
}
