/*
 * Routes persistence of function objects stored in the "CItem" table, whose object id column is
 * "C_OID1", to a FunctionMapper or a FunctionAspectMapper. Rows are located by oid through the
 * holder's FunctionView and ComponentView. The mTypeCode1 column of a row picks the child mapper
 * that creates and loads the object, while saving and updating go by the object's class. Lookups
 * by number consult objects registered as new in the unit of work first, then rows in the data
 * set, and only then fill from the database and search again; lookups by function type also
 * descend through every subtype of the requested type.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Delegates maps to mappers mapping subclasses of item.
	/// </summary>
	public class PmodMapper :Mapper, IFunctionFinder
	{
		private const string TYPE_CODE = "i";
		private FunctionMapper functionMapper;
		private FunctionAspectMapper functionAspectMapper;
		
		public override string TypeCode
		{
			get{return PmodMapper.TYPE_CODE;}
		}
		
		public PmodMapper(PmodDataSetHolder dataSetHolder, MapperRegistry mapperRegistry):base(dataSetHolder,mapperRegistry)
		{
			functionMapper = new FunctionMapper(dataSetHolder, mapperRegistry);
			functionAspectMapper = new FunctionAspectMapper(dataSetHolder, mapperRegistry);
		}
		public FunctionMapper FunctionMapper
		{
			get{return functionMapper;}
		}
		public FunctionAspectMapper FunctionAspectMapper
		{
			get{return functionAspectMapper;}
		}

		protected PmodDataSetHolder PmodDataSetHolder
		{
			get{return (PmodDataSetHolder) DataSetHolder;}
		}
		protected override DataTable Table
		{
			get{return DataSetHolder.DataSet.Tables["CItem"];}
		}
		/// <summary>
		/// New objects are checked first because they have no row in the data set yet. A match
		/// needs an exact, case-sensitive number and a type for which IsType(type) holds, so a
		/// function of a subtype is found when asking for its supertype.
		/// </summary>
		public  Function Find(string number, FunctionType type)
		{
			foreach(IBusinessObject obj in  MapperRegistry.UnitOfWork.NewObjects.Values)
				if(obj is Function)
				{
					Function function = obj as Function;
					if(string.Compare(function.Number,number) == 0 &&
						function.Type.IsType(type))
							return function;
				}
            Guid oid = FindInDataSet(number, type);
			if(oid != Guid.Empty) return AbstractFind(oid) as Function;
			PmodDataSetHolder.FillByNumber(number);
			oid = FindInDataSet(number,type);
			if(oid != Guid.Empty) return AbstractFind(oid) as Function;
			return null;
		}
        /// <summary>
        /// The type name is resolved through the unit of work. If that yields null, FindInDataSet
        /// returns an empty Guid, both passes miss, and null is returned.
        /// </summary>
        public Function Find(string number,string type)
        {
            return Find(number, FunctionType.GetFunctionType(type, MapperRegistry.UnitOfWork));
        }
		protected Guid FindInDataSet(string number, FunctionType type)
		{
			if(type == null) return Guid.Empty;
			return DoFind(number, type);
		}
        /// <summary>
        /// Uses the same three-stage search as Find(number, type) but ignores the type, so the
        /// first function with that number in new objects or in the table wins.
        /// </summary>
        public Function FindByNumber(string number)
        {
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
                if (obj is Function)
                {
                    Function function = obj as Function;
                    if (string.Compare(function.Number, number) == 0)
                        return function;
                }
            Guid oid = FindInDataSetByNumber(number);
            if (oid != Guid.Empty) return AbstractFind(oid) as Function;
            PmodDataSetHolder.FillByNumber(number);
            oid = FindInDataSetByNumber(number);
            if (oid != Guid.Empty) return AbstractFind(oid) as Function;
            return null;
        }
        protected Guid FindInDataSetByNumber(string number)
        {
            if (number == null) return Guid.Empty;
            string filter = string.Format("mNumber1='{0}'", number);
            DataRow[] rows = Table.Select(filter);
            if (rows.Length > 0) return (Guid)rows[0][C_OIDColumn];
            return Guid.Empty;
        }
        /// <summary>
        /// The same filterQuery string is handed to FillByQuery and then used as a DataTable.Select
        /// expression on the local table, so it must be valid in both places. The result also
        /// includes matching rows that were already loaded.
        /// </summary>
        public Functions FindByQuery(string filterQuery)
        {
            PmodDataSetHolder.FillByQuery(filterQuery);
            Functions result = FindInDataSetByQuery(filterQuery);
            return result;
        }
		/// <summary>
		/// Searches depth first over AllSubTypes. The requested type's own rows are tried first,
		/// and the first subtype branch that yields an oid ends the search.
		/// </summary>
		protected Guid DoFind(string number, FunctionType type)
		{
			if(type == null) return Guid.Empty;
            string[] param = { type.Oid.ToString(), number };
            string filter = string.Format("rType1='{0}' and mNumber1='{1}'", param);
            DataRow[] rows = Table.Select(filter);
            if (rows.Length > 0) return (Guid)rows[0][C_OIDColumn];
			foreach(FunctionType subType in type.AllSubTypes.Values)
			{
				Guid result = DoFind(number, subType);
				if(result != Guid.Empty) return result;
			}
			return Guid.Empty;
		}
        protected Functions FindInDataSetByQuery(string filterQuery)
        {
            Functions result = new Functions();
            // A null or empty query gives an empty collection without touching the table.
            if (!string.IsNullOrEmpty(filterQuery))
            {
                DataRow[] rows = Table.Select(filterQuery);
                if (rows.Length > 0)
                { 
                    foreach (DataRow row in rows)
                    {
                        result.Add((Function)(object)Find(row));
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Recursion happens before the Add, so the functions of deeper subtypes are added ahead of
        /// those of their parent subtype.
        /// </summary>
        private void SearchInSubType(FunctionType root, Functions result)
        {
            foreach (FunctionType subType in root.AllSubTypes.Values)
            {
                SearchInSubType(subType, result);
                result.Add(DoFind(subType));
            }
        }
        /// <summary>
        /// Resolves the type name through the FunctionType mapper, and an unknown name gives an
        /// empty collection. Otherwise the type's own functions come first, followed by those of
        /// all its subtypes.
        /// </summary>
        protected Functions FindInDataSet(string type)
        {
            FunctionTypeMapper mapper = MapperRegistry.FunctionType();
            FunctionType ft = mapper.Find(type);
            Functions results = new Functions();
            if (ft==null) return results;
            results = DoFind(ft);
            SearchInSubType(ft, results);
            return results;
        }
        /// <summary>
        /// Rows in CItem carry their object id in "C_OID1". DoFind and FindInDataSetByNumber read
        /// the oid of a matching row through this column.
        /// </summary>
        public override string C_OIDColumn
        {
            get
            {
                return "C_OID1";
            }
        }
        /// <summary>
        /// Fills rows for the type by its name before selecting on rType1, so each call can reach
        /// the database. A null type returns an empty collection.
        /// </summary>
        private Functions DoFind(FunctionType type)
        {
            Functions results = new Functions();
            string[] param;

            if (type!=null)
            {
                PmodDataSetHolder.Fill(type.Name);// Load the items 
                    param = new string[] { type.Oid.ToString()};
                    string filter = string.Format("rType1='{0}'", param);
                    DataRow[] rows = Table.Select(filter);
                    foreach (DataRow row in rows)
                    {
                        results.Add((Function)(object)AbstractFind((Guid)row[C_OIDColumn]));
                    }
            }
            return results;
        }
        public Functions Find(string type)
        {
            Functions results = FindInDataSet(type);
            return results;
        }
		/// <summary>
		/// Root rows are fetched with an empty Guid as reference. Every row then in CItem is
		/// resolved by its "C_OID1", including rows loaded by earlier lookups.
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
            ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();
            DataSetHolder.FillFromReference("CItem", "SPXBMR_ItemRoots", Guid.Empty, false);
			foreach (DataRow row in Table.Rows)
			{
				result.Add(Find((Guid)row["C_OID1"]));
			}
			return result;
		}
		private string TypeCodeForRow(DataRow row, Guid oid)
		{
			PmodData.CItem item = (PmodData.CItem) row;
			return item.mTypeCode1;
		}
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			string typeCode = GetTypeCode(oid);
			return MapperBy(typeCode).CreateBusinessObject(oid);
		}

		/// <summary>
		/// A row not yet loaded is fetched by oid once. If it is still absent, the exception
		/// reports that the referenced object is not in the database.
		/// </summary>
		private string GetTypeCode(Guid oid)
		{	
			DataRow row = FindRow(oid);
			if(row == null)
			{
				dataSetHolder.Fill(oid);
				row = FindRow(oid);
				if(row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
			}	
			string result = TypeCodeForRow(row, oid);
			return result;
		}
        /// <summary>
        /// An object already in the unit of work's loaded map is returned as is, keeping one
        /// instance per oid. Otherwise the row is found or filled, and its type code picks which
        /// child mapper's Find builds the object.
        /// </summary>
        public IBusinessObject Find(Guid oid)
        {
            if (MapperRegistry.UnitOfWork.LoadedMap.ContainsKey(oid))
            {
                log.DebugFormat("Found in loaded map", new object[0]);
                return (IBusinessObject)MapperRegistry.UnitOfWork.LoadedMap[oid];
            }
            DataRow row = FindRow(oid);
            if (row == null)
            {
                dataSetHolder.Fill(oid);
                row = FindRow(oid);
                if (row == null) throw new Exception("Unable to find object in database.  Referential integrity violated");
            }
            string typeCode = TypeCodeForRow(row, oid);
            return FindByTypeCode(oid, typeCode);
        }
		/// <summary>
		/// Both views are searched, function view first, so a row indexed by either one counts as
		/// found.
		/// </summary>
		protected override DataRow FindRowInDataSet(Guid oid)
		{
			int rowInDataView = PmodDataSetHolder.FunctionView.Find(oid);
			if(rowInDataView > -1) return PmodDataSetHolder.FunctionView[rowInDataView].Row;
			rowInDataView = PmodDataSetHolder.ComponentView.Find(oid);
			if(rowInDataView > -1) return PmodDataSetHolder.ComponentView[rowInDataView].Row;
			return null;
		}

		public Function FindByTypeCode(Guid oid, string typeCode)
		{
			return MapperBy(typeCode).Find(oid) as Function;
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
			string typeCode = TypeCodeForRow(row,obj.Oid);
			MapperBy(typeCode).DoLoad(obj, row);
		}
		/// <summary>
		/// Unlike the design mapper, the code is compared without trimming, though case is still
		/// ignored. No match yields null.
		/// </summary>
		public AbstractItemMapper MapperBy(string typeCode)
        {
            if (string.Compare(functionMapper.TypeCode, typeCode, true) == 0) return functionMapper;
            if (string.Compare(functionAspectMapper.TypeCode, typeCode, true) == 0) return functionAspectMapper;
            return null;
		}
		/// <summary>
		/// The object's class decides the mapper for writes, and any other class yields null.
		/// </summary>
		public Mapper MapperFor(IBusinessObject obj)
		{
			if(obj is Function) return functionMapper;
			if(obj is FunctionAspect) return functionAspectMapper;
			return null;
		}
	}
}
