/*
 * Routes CItem2 rows and product objects to a ProductMapper or a ProductSeriesMapper, both built
 * over the same Pmod2 data set holder. A CItem2 row can hold two objects, so the type code comes
 * from mTypeCode1 when the id matches C_OID1 and from mTypeCode2 otherwise. Lookups by id search
 * the design view and then the product view, filling the data set once on a miss. Saves and
 * updates are routed by the object's runtime class instead.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for Pmod2Mapper.
	/// </summary>
	#region Pmod2Mapper
	public class Pmod2Mapper : Mapper, IProductFinder
	{
		#region overridden properties
    public override string TypeCode 
		{ 
			get 
			{
				return TYPE_CODE;
			}
		}
		#endregion
		#region instance variables
		private const string TYPE_CODE = "i";
		private ProductMapper productMapper;
		private ProductSeriesMapper productSeriesMapper;
		#endregion
		#region constructors

		public Pmod2Mapper(Pmod2DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
			productMapper = new ProductMapper(dataSetHolder, mapperRegistry);
			productSeriesMapper = new ProductSeriesMapper(dataSetHolder, mapperRegistry);
		}
		#endregion
		#region properties

		public ProductMapper ProductMapper {
			get {
				return productMapper;
			}
		}
		public ProductSeriesMapper ProductSeriesMapper 
		{
			get {
				return productSeriesMapper;
			}
		}
		protected Pmod2DataSetHolder Pmod2DataSetHolder 
		{
			get 
			{
				return (Pmod2DataSetHolder) DataSetHolder; 
			}
		}
		protected override DataTable Table 
		{
			get 
			{
				return DataSetHolder.DataSet.Tables["CItem2"];
			}
		}
		#endregion

		/// <summary>
		/// Example: on a row whose C_OID1 holds a design id, asking with any other id, such as the
		/// product's, returns mTypeCode2.
		/// </summary>
		private string TypeCodeForRow(DataRow row, Guid oid) 
		{
			Pmod2Data.CItem2 itemRow = (Pmod2Data.CItem2) row;
			return itemRow.C_OID1 == oid ? itemRow.mTypeCode1 : itemRow.mTypeCode2;
		}

		#region public methods
		public override IBusinessObject CreateBusinessObject(Guid oid) 
		{
			string typeCode = GetTypeCode(oid);
			return MapperBy(typeCode).CreateBusinessObject(oid);
		}

		/// <summary>
		/// Uses the same fill-once-and-retry lookup as the other mappers; a row still missing
		/// raises an exception.
		/// </summary>
		private string GetTypeCode(Guid oid) 
		{
			DataRow row = FindRow(oid);
			if (row == null)
			{
				dataSetHolder.Fill(oid);
				row = FindRow(oid);
				if (row == null)
					throw new Exception("Unable to find object in database.  Referential integrity violated");
			}							 
			string typeCode = TypeCodeForRow(row, oid);
			return typeCode;
		}

		/// <summary>
		/// Searches the design view first, then the product view, and returns null if neither has
		/// the id.
		/// </summary>
		protected override DataRow FindRowInDataSet(Guid oid) 
		{
			int rowNum = Pmod2DataSetHolder.PartLibDesignView.Find(oid);
			if (rowNum>-1) 
				return Pmod2DataSetHolder.PartLibDesignView[rowNum].Row;
			else 
			{
				rowNum = Pmod2DataSetHolder.ProductView.Find(oid);
				if (rowNum>-1) 
					return Pmod2DataSetHolder.ProductView[rowNum].Row;
				else
					return null;
			}
		}

		public ProductCommon FindByTypeCode(Guid oid, string typeCode) 
		{
			return MapperBy(typeCode).Find(oid);
		}

		/// <summary>
		/// After the roots are filled, every row in the table, including rows loaded earlier, is
		/// scanned, and those with mLevel 1 are looked up by their C_OID.
		/// </summary>
		public override ItemList<IBusinessObject> Find() 
		{
			ItemList<IBusinessObject> list = new ItemList<IBusinessObject>();
			DataSetHolder.FillFromReference("CItem2", "SPXBMR_Item2Roots", Guid.Empty, false);
			foreach(DataRow row in Table.Rows) 
			{
				if ((int)row["mLevel"] == 1) list.Add(Find((Guid)row["C_OID"]));
			}
			return list;   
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
			string typeCode = TypeCodeForRow(row, obj.Oid);
			MapperBy(typeCode).DoLoad(obj, row);
		}

		/// <summary>
		/// Compares codes case-insensitively with each sub-mapper's TypeCode; an unknown code
		/// throws.
		/// </summary>
		private ProductCommonMapper MapperBy(string typeCode)
		{
			if (string.Compare(productMapper.TypeCode,typeCode, true) == 0)
				return productMapper;
			else if (string.Compare(productSeriesMapper.TypeCode,typeCode, true) == 0)
				return productSeriesMapper;
			else 
				throw new Exception("unknown type");
		}
			
		/// <summary>
		/// Objects other than Product or ProductSeries throw.
		/// </summary>
		public Mapper MapperFor(IBusinessObject obj)
		{
			if (obj is Product) 
				return productMapper;
			else if (obj is ProductSeries) 
				return productSeriesMapper;
			else 
				throw new Exception("No mapper available");
		}
		#endregion
	}
	#endregion
}
