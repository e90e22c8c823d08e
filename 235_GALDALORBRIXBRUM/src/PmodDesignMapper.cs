/*
 * Routes persistence of design objects stored in the "CDesign" table to one of two child mappers,
 * one for Design and one for DesignAspect, both built over the same data set holder and registry.
 * Reads dispatch on the type code stored in a row, while Update and Save dispatch on the runtime
 * class of the object. Lookups first search rows already in the data set, and only on a miss ask
 * the holder to fill more rows from the database and search again.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{

	/// <summary>
    /// Delegates maps to mappers mapping subclasses of design.
    /// Fulfills of design has two subclasses: nef and bop.
    /// Nef design maps to design, bop design maps to aspect.
    /// Line design maps to line mapper, line aspect maps to aspect mapper.
	/// </summary>
	public class PmodDesignMapper :Mapper
	{
		private const string TYPE_CODE = "i";
		/// <summary>
		/// Both child mappers are created once in the constructor and kept for the mapper's
		/// lifetime. MapperBy and MapperFor only ever return one of these two, or null.
		/// </summary>
		private DesignMapper designMapper;
		private DesignAspectMapper designAspectMapper;
		
		public override string TypeCode
		{
			get{return PmodDesignMapper.TYPE_CODE;}
		}
		
		public PmodDesignMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry):base(dataSetHolder,mapperRegistry)
		{
			designMapper = new DesignMapper(dataSetHolder, mapperRegistry);
			designAspectMapper = new DesignAspectMapper(dataSetHolder, mapperRegistry);
		}
		public DesignMapper DesignMapper
		{
			get{return designMapper;}
		}
		public DesignAspectMapper DesignAspectMapper
		{
			get{return designAspectMapper;}
		}
		protected PmodDataSetHolder PmodDataSetHolder
		{
			get{return (PmodDataSetHolder) DataSetHolder;}
		}
		protected override DataTable Table
		{
            get { return DataSetHolder.DataSet.Tables["CDesign"]; }
		}
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			string typeCode = GetTypeCode(oid);
			return MapperBy(typeCode).CreateBusinessObject(oid);
		}
		/// <summary>
		/// Resolves the type code for an oid and loads the row on demand. A miss triggers Fill and
		/// a second lookup, and a second miss throws rather than returning null.
		/// </summary>
		private string GetTypeCode(Guid oid)
		{	
			DataRow row = FindRow(oid);
			if(row == null)
			{
                Fill(oid);
				row = FindRow(oid);
				if(row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
			}	
			string result = TypeCodeForRow(row);
			return result;
		}
		protected override void Fill(Guid oid)
		{
            dataSetHolder.FillFromReference("CDesign", "SPXBMR_Design", oid, false);
		}
		protected override DataRow FindRowInDataSet(Guid oid)
		{
			int rowInDataView = PmodDataSetHolder.DesignView.Find(oid);
			if(rowInDataView > -1) return PmodDataSetHolder.DesignView[rowInDataView].Row;
				else return null;
		}
		public Item FindByTypeCode(Guid oid, string typeCode)
		{
			return MapperBy(typeCode).Find(oid) as Item;
		}
        /// <summary>
        /// The roots procedure is called with an empty Guid as its reference. Every row then in the
        /// table is resolved, so rows loaded earlier by other lookups are returned as well.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();
            DataSetHolder.FillFromReference("CDesign", "SPXBMR_DesignRoots", Guid.Empty, false);
            foreach (DataRow row in Table.Rows)
            {
                result.Add(Find((Guid)row["C_OID"]));
            }
            return result;
        }
		/// <summary>
		/// Works in two passes. The in-memory table is searched first, and only on a miss are rows
		/// with this number fetched through FillByNumber and the search repeated. Null means
		/// neither pass found a match.
		/// </summary>
		public Design Find(string number, FunctionType type)
		{
			Guid oid = FindInDataSet(number,type);
			if(oid != Guid.Empty) return AbstractFind(oid) as Design;
			PmodDataSetHolder.FillByNumber(number);
			oid = FindInDataSet(number,type);
			if(oid != Guid.Empty) return AbstractFind(oid) as Design;
			return null;
		}
		protected Guid FindInDataSet(string number, FunctionType type)
		{
			if(type == null) return Guid.Empty;
			return DoFind(number, type);
		}
		/// <summary>
		/// Searches the given type first and then each of its subtypes recursively, depth first,
		/// returning the first matching oid. For a type with subtypes S1 and S2 where only a row of
		/// a child of S2 matches, the whole S1 branch is searched before that child is reached.
		/// </summary>
		protected Guid DoFind(string number, FunctionType type)
		{
			if(type == null) return Guid.Empty;
			string[] param = {type.Oid.ToString(), number, TypeCode};
			string filter = string.Format("rType='{0}' and mNumber='{1}'", param);
			DataRow[] rows = Table.Select(filter);
			if(rows.Length > 0) return (Guid) rows[0][C_OIDColumn];
			foreach(FunctionType subType in type.AllSubTypes.Values)
			{
				Guid result = DoFind(number, subType);
				if(result != Guid.Empty) return result;
			}
			return Guid.Empty;
		}
		public override void Update(IBusinessObject obj)
		{
			MapperFor(obj).Update(obj);
		}
		public override void Save(IBusinessObject obj, DataRow row)
		{
			MapperFor(obj).Save(obj, row);
		}
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			string typeCode = TypeCodeForRow(row);
			MapperBy(typeCode).DoLoad(obj, row);
		}
		/// <summary>
		/// Trailing whitespace in the stored code is trimmed and the comparison ignores case. A
		/// code that matches neither child mapper yields null.
		/// </summary>
		public AbstractItemMapper MapperBy(string typeCode)
		{
			if(string.Compare(designMapper.TypeCode, typeCode.TrimEnd(null), true) == 0) return designMapper;
			if(string.Compare(designAspectMapper.TypeCode, typeCode.TrimEnd(null), true) == 0) return designAspectMapper;
			return null;
		}
		/// <summary>
		/// The object's class decides the mapper here, not a stored type code, so an object with no
		/// row yet can still be routed. Any other class yields null.
		/// </summary>
		public Mapper MapperFor(IBusinessObject obj)
		{
			if(obj is Design) return designMapper;
			if(obj is DesignAspect) return designAspectMapper;
			return null;
		}
	}
}
