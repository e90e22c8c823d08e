/*
 * Maps phenomenon types to rows of CPhenomenonTypeTable and keeps each type's phenomena collection
 * tied to recording-concept rows that reference it. Lookups by name or by code search loaded
 * instances in the unit of work's identity map first, then fill the data set and use an indexed
 * view, taking the first matching row. DoLoad fills name, code and unit and attaches the phenomena
 * loader; Connect reattaches that loader and Disconnect detaches the collection.
 */
namespace GALDALOR.BRIX.BRUM
{
	using System;
	using System.Data;
	using GALDALOR.BRIX.BRUM.DA;
	using static GALDALOR.BRIX.BRUM.DA.RecordingKnownledgeData;

	/// <summary>
	/// Summary description for PhenomenonTypeMapper.
	/// </summary>
	public class PhenomenonTypeMapper : Mapper, IPhenomenonTypeFinder
	{
		public const string TYPE_CODE = "r";
		public override string TypeCode
		{
			get
			{
				return TYPE_CODE;
			}
		}

		public PhenomenonTypeMapper(RecordingKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) :
			base(dataSetHolder, mapperRegistry) 
		{
		}

		protected override DataTable Table
		{
			get
			{
				RecordingKnownledgeDataSetHolder recordingKnowledgeDataSetHolder = (RecordingKnownledgeDataSetHolder) this.dataSetHolder;
				return recordingKnowledgeDataSetHolder.RecordingKnownledgeData.CPhenomenonTypeTable;
			}
		}


		protected RecordingKnownledgeDataSetHolder RecordingKnownledgeDataSetHolder
		{
			get 
			{
				return (RecordingKnownledgeDataSetHolder) this.DataSetHolder; 
			}
		}
		

		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new PhenomenonType(oid, this.MapperRegistry.UnitOfWork);
		}

		public PhenomenonType Find(System.Guid oid)
		{
			PhenomenonType phenomenonType = (PhenomenonType) AbstractFind(oid);
			return phenomenonType;		
		}

		/// <summary>
		/// Only loaded instances count in the first pass; on a miss the data set is filled before
		/// the name view is searched, and null means no row matched.
		/// </summary>
		public PhenomenonType Find(string name)
		{
			PhenomenonType phenomenonType = FindInLoadedMap(name);
			if (phenomenonType != null)
				return phenomenonType;

			RecordingKnownledgeDataSetHolder.Fill();
			phenomenonType = FindInDataSet(name);
			return phenomenonType;
		}

		/// <summary>
		/// A linear scan over every object in the identity map; with duplicate names the first
		/// match in enumeration order is returned.
		/// </summary>
		protected PhenomenonType FindInLoadedMap(string name)
		{
			IdentityMap identityMap = this.MapperRegistry.UnitOfWork.LoadedMap;

			foreach (BusinessObject obj in identityMap.Values)
			{
				if (obj is PhenomenonType)
				{
					PhenomenonType phenomenonType = (PhenomenonType) obj;
					if (phenomenonType.IsLoaded)
						if (phenomenonType.Name == name)
							return phenomenonType;
				}
			}

			return null;			
		}

		protected PhenomenonType FindInDataSet(string name)
		{
			// When several rows share the name, only the first row of the view is mapped.
			DataRowView[] rows = RecordingKnownledgeDataSetHolder.PhenomenonTypeNameView.FindRows(name);
			if (rows.Length > 0)
			{
				return (PhenomenonType) this.Find(rows[0].Row);
			}
			else
				return null;
		}

		/// <summary>
		/// Same two-pass order as the name lookup, using the code view instead of the name view.
		/// </summary>
		public PhenomenonType FindByCode(string code)
		{
			PhenomenonType phenomenonType = FindInLoadedMapByCode(code);
			if (phenomenonType != null)
				return phenomenonType;

			RecordingKnownledgeDataSetHolder.Fill();
			phenomenonType = FindInDataSetByCode(code);
			return phenomenonType;
		}

		protected PhenomenonType FindInLoadedMapByCode(string code)
		{
			IdentityMap identityMap = this.MapperRegistry.UnitOfWork.LoadedMap;

			foreach (BusinessObject obj in identityMap.Values)
			{
				if (obj is PhenomenonType)
				{
					PhenomenonType phenomenonType = (PhenomenonType) obj;
					if (phenomenonType.IsLoaded)
						if (phenomenonType.Code == code)
							return phenomenonType;
				}
			}

			return null;			
		}

		protected PhenomenonType FindInDataSetByCode(string code)
		{
			DataRowView[] rows = RecordingKnownledgeDataSetHolder.PhenomenonTypeCodeView.FindRows(code);
			if (rows.Length > 0)
			{
				return (PhenomenonType) this.Find(rows[0].Row);
			}
			else
				return null;
		}


		/// <summary>
		/// Every row of the phenomenon-type table is returned; unlike the phenomenon mapper there
		/// is no type-code filter.
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
			ItemList<IBusinessObject> res = new ItemList<IBusinessObject>();
			this.RecordingKnownledgeDataSetHolder.Fill();
			foreach (DataRow row in this.Table.Rows) 
				res.Add(this.AbstractFind((Guid) row["C_OID"]) as PhenomenonType);
			return res;
		}


		public override void Save(IBusinessObject obj, DataRow row)
		{
			base.Save(obj, row);
			PhenomenonType pt = (PhenomenonType) obj;
			CPhenomenonType cp = (CPhenomenonType) row;
			cp.mName = pt.Name;
			cp.mCode = pt.Code;
			// A null Unit leaves whatever rUnit value the row already had.
			if (pt.Unit != null)
				cp.rUnit = pt.Unit.Oid;
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			PhenomenonType pt = (PhenomenonType) obj;
			CPhenomenonType cp = (CPhenomenonType) row;
			pt.Name = cp.mName;
			// A null code is loaded as an empty string, so the next Save writes "" rather than
			// null.
			pt.Code = cp.IsmCodeNull() ? "" : cp.mCode;
			if (!cp.IsrUnitNull())
				pt.Unit = this.MapperRegistry.Unit().Find(cp.rUnit) as Unit;
			LoadPhenomenon(pt);
		}

		/// <summary>
		/// The loader reads CRecordingConceptTable for rows whose rPhenomenonType matches this
		/// type's Oid and builds them through the phenomenon mapper, so the collection fills from
		/// the same rows PhenomenonMapper writes.
		/// </summary>
		public void LoadPhenomenon(PhenomenonType pt)
		{
			CollectionLoader<Phenomenon> cl = new CollectionLoader<Phenomenon>(this.MapperRegistry.Phenomenon(), this.Cache);
			cl.Reference = pt.Oid;
			cl.Table = this.RecordingKnownledgeDataSetHolder.RecordingKnownledgeData.CRecordingConceptTable;
			cl.CollectionSort = "rPhenomenonType";
			cl.Attach(pt.Phenomena);
		}

		public override void Connect(IBusinessObject obj)
		{
			base.Connect (obj);

			PhenomenonType phenomenonType = obj as PhenomenonType;
			IUnitOfWork workX = obj.UnitOfWork;

			if (workX == null)
				return;

			// Reconnecting reattaches the loader so the phenomena collection reads from the
			// current data set.
			LoadPhenomenon(phenomenonType);
		}

		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect (obj);

			PhenomenonType phenomenonType = obj as PhenomenonType;
			phenomenonType.Phenomena.Disconnect();
		}


	}
}
