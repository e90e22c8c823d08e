/*
 * Dispatches between two kinds of recording concept stored in one CRecordingConceptTable: rows
 * whose type code is "p" go to the phenomenon mapper, and "r" rows go to the recording concept
 * mapper. Both sub-mappers are built on the same dataset holder, so rows filled through one of
 * them are in the holder the other reads. Lookups by oid read the row first to pick the
 * sub-mapper, while update, save, connect and disconnect calls choose it from the object's runtime
 * type.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for RecordingKnownledgeMapper.
	/// </summary>
	public class RecordingKnownledgeMapper : Mapper, IRecordingConceptFinder
	{
		public new const string TYPE_CODE = "rk";
		public override string TypeCode { get { return TYPE_CODE; } }
		private RecordingConceptMapper recordingConceptMapper;
		private PhenomenonMapper phenomenonMapper;

		public RecordingKnownledgeMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
			recordingConceptMapper = new RecordingConceptMapper(dataSetHolder, mapperRegistry);
			phenomenonMapper=new PhenomenonMapper(dataSetHolder,mapperRegistry);
		}
		public PhenomenonMapper PhenomenonMapper
		{
			get{return phenomenonMapper;}
		}

		public RecordingConceptMapper RecordingConceptMapper
		{
			get{return recordingConceptMapper;}
		}

		protected override DataTable Table 
		{
			get 
			{
				RecordingKnownledgeDataSetHolder dsh = ((RecordingKnownledgeDataSetHolder)this.DataSetHolder);
				return dsh.RecordingKnownledgeData.CRecordingConceptTable;
			}
		}

		public override IBusinessObject CreateBusinessObject(Guid oid) 
		{
			// Fills the whole holder on first use so that the row, and with it the type code, can
			// be found.
			if (!DataSetHolder.Filled) 
				DataSetHolder.Fill();

			DataRow row = FindRow(oid);
			
			// An unknown oid yields null here, while Find below throws for the same case.
			if (row == null)
				return null;
			string type=TypeCodeForRow(row);
			switch(type)
			{
				case "p":
					return (Phenomenon)this.phenomenonMapper.CreateBusinessObject(oid);
				case "r":
					return (RecordingConcept)this.recordingConceptMapper.CreateBusinessObject(oid);
				default:
					throw new Exception("unknown type");
			}
		}
		
		public RecordingConcept Find(Guid oid) 
		{
			DataRow row = FindRow(oid);
			if (row == null) 
			{
				// On a miss, only the row for this oid is fetched before retrying.
				this.DataSetHolder.Fill(oid);
				row = FindRow(oid);
			}
			if (row == null)
				throw new System.Exception("Referential integrity violated, RecordingConcept not found " + oid.ToString());
			string type=TypeCodeForRow(row);
			switch(type)
			{
				case "p":
					return this.phenomenonMapper.Find(oid);
				case "r":
					return this.recordingConceptMapper.Find(oid);
				default:
					throw new Exception("unknown type");
			}
		}
		
		public RecordingConcept Find(string name) 
		{	
			// Name lookup goes only to the recording concept mapper; phenomena are not searched
			// here.
			return this.recordingConceptMapper.Find(name); 
		}
		
		public override ItemList<IBusinessObject> Find() 
		{
			ItemList<IBusinessObject> objects = new ItemList<IBusinessObject>();
			RecordingKnownledgeDataSetHolder dsh = (RecordingKnownledgeDataSetHolder)this.DataSetHolder;
			// Refills the holder, then maps every row. Each entry passes through AbstractFind and
			// is cast to RecordingConcept, so an object of another type becomes a null entry.
			dsh.Fill();
			foreach (DataRow row in Table.Rows) 
			{
				objects.Add(AbstractFind((Guid)row["C_OID"]) as RecordingConcept);
			}
			return objects;
		}

		#region IMapper Members
		public override void Update(IBusinessObject obj)
		{
			this.MapperFor(obj).Update(obj);
		}
		public override void Save(IBusinessObject obj, DataRow row)
		{
			this.MapperFor(obj).Save(obj,row);
		}
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			// Loading dispatches on the row's type code, unlike Save and the other members here,
			// which dispatch on the object's type.
			string type=TypeCodeForRow(row);
			switch(type)
			{
				case "p":
					this.phenomenonMapper.DoLoad(obj,row);
					break;
				case "r":
					this.recordingConceptMapper.DoLoad(obj,row);
					break;
				default:
					throw new Exception("unknown type");
			}
		}
		public override void Connect(IBusinessObject obj)
		{
			this.MapperFor(obj).Connect(obj);
		}
		public override void Disconnect(IBusinessObject obj)
		{
			this.MapperFor(obj).Disconnect(obj);
		}
		#endregion
		#region other methods
		public Mapper MapperFor(IBusinessObject obj)
		{
			// Phenomenon is tested first; Find hands phenomena out as RecordingConcept, so a
			// phenomenon may pass both tests.
			if(obj is Phenomenon)
				return phenomenonMapper;
			else if(obj is RecordingConcept)
			return recordingConceptMapper;
			throw new Exception("No mapper available");
		}
		#endregion
	}
}
