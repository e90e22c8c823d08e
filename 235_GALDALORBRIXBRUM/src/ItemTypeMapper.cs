/*
 * Dispatches every operation on the CItemType table to either a FunctionTypeMapper or a
 * ProductTypeMapper. Lookups by id or name first search the loaded table, fill it from the data
 * source once on a miss, then read the row's type code: f selects function types and p selects
 * product types. Writes and lifecycle calls are routed by the object's runtime class through
 * MapperFor instead. Both sub-mappers are built in the constructor over the same data set holder
 * and registry. They can be replaced through the properties, which redirects all later calls.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary desciption for ItemTypeMapper.
	/// </summary>
	#region ItemTypeMapper
	public class ItemTypeMapper : Mapper, IItemTypeFinder
	{
		#region overridden
		public override string TypeCode 
		{
			get 
			{
				return ItemTypeMapper.TYPE_CODE;
			}
		}
		#endregion

		#region instance variables
		public const string TYPE_CODE = "it";

		private FunctionTypeMapper functionTypeMapper;
		private ProductTypeMapper productTypeMapper;
		#endregion

		#region constructor
		public ItemTypeMapper(PmodKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) 
		{
			functionTypeMapper = new FunctionTypeMapper(dataSetHolder, mapperRegistry);
			productTypeMapper = new ProductTypeMapper(dataSetHolder, mapperRegistry);
		}
		#endregion

		#region properties
		#region FunctionTypeMapper
		public FunctionTypeMapper FunctionTypeMapper
		{
			get
			{
				return functionTypeMapper;
			}
			set
			{
				functionTypeMapper = value;
			}
		}
		#endregion
		#region ProductTypeMapper
		public ProductTypeMapper ProductTypeMapper
		{
			get
			{
				return productTypeMapper;
			}
			set
			{
				productTypeMapper = value;
			}
		}
		#endregion
		#endregion

		protected override DataTable Table 
		{
			get 
			{
				return DataSetHolder.DataSet.Tables["CItemType"];
			}
		}

		#region public methods
		/// <summary>
		/// Reads mTypeCode straight from the row rather than through TypeCodeForRow, then lets the
		/// sub-mapper build the object; any code other than f or p throws.
		/// </summary>
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			DataRow row = FindRow(oid);
			// A row missing from the local table triggers one fill for that id and a second
			// lookup; if it is still absent, an exception reports broken referential integrity.
			if (row == null)
			{
				dataSetHolder.Fill(oid);
				row = FindRow(oid);
				if (row == null)
					throw new Exception("Unable to find object in database.  Referential integrity violated");
			}
			string typeCode = (string)row["mTypeCode"];
			switch (typeCode)
			{
				case "f" : 
					return (FunctionType)functionTypeMapper.CreateBusinessObject(oid);
				case "p" : 
					return (ProductType)productTypeMapper.CreateBusinessObject(oid);
			}
			throw new Exception("unknown type");
		}

		/// <summary>
		/// Uses the same fill-and-retry lookup as CreateBusinessObject, then returns the object the
		/// sub-mapper finds for the row's type code.
		/// </summary>
		public ItemType Find(Guid oid) 
		{
			DataRow row = FindRow(oid);
			if (row == null)
			{
				dataSetHolder.Fill(oid);
				row = FindRow(oid);
				if (row == null)
					throw new Exception("Unable to find object in database.  Referential integrity violated");
			}
			string typeCode = TypeCodeForRow(row);
			return FindByTypeCode(oid, typeCode);
		}

		/// <summary>
		/// Function types come before product types in the combined list; each sub-mapper's own
		/// Find decides what it loads.
		/// </summary>
		public override ItemList<IBusinessObject> Find() 
		{
			ItemList<IBusinessObject> list = new ItemList<IBusinessObject>();
			list.AddList(functionTypeMapper.Find());
			list.AddList(productTypeMapper.Find());
			return list;
		}

		public ItemType FindByTypeCode(Guid oid, string typeCode) 
		{
			switch (typeCode) 
			{
				case "f":
					return functionTypeMapper.Find(oid);
				case "p":
					return productTypeMapper.Find(oid);
			}
			throw new Exception("unknown type");
		}
			
		/// <summary>
		/// A name lookup fills with Guid.Empty instead of an id, then retries once before throwing.
		/// </summary>
		public ItemType Find(string name) 
		{
			DataRow row = FindRow(name);
			if (row == null)
			{
				dataSetHolder.Fill(Guid.Empty);
				row = FindRow(name);
				if (row == null)
					throw new Exception("Unable to find object in database.  Referential integrity violated");
			}
			string typeCode = TypeCodeForRow(row);
			return FindByTypeCode(name, typeCode);
		}

		private DataRow FindRow(string name)
		{
			// Single quotes are doubled for DataTable.Select, so a'b becomes mName='a''b'. A null
			// name gives mName='', and only the first matching row is used.
			string whereClause = string.Format("mName='{0}'", name == null ? null : name.Replace("'", "''")); 
			DataRow[] rows = Table.Select(whereClause);
			if (rows.Length != 0)
			{
				return rows[0];
			}
			return null;
		}

		/// <summary>
		/// Resolves by name through the sub-mapper chosen by code; any code other than f or p
		/// throws.
		/// </summary>
		public ItemType FindByTypeCode(string name, string typeCode)
		{
			switch (typeCode) 
			{
				case "f":
					return functionTypeMapper.Find(name);
				case "p":
					return productTypeMapper.Find(name);
			}
			throw new Exception("unknown type");
		}
		
		/// <summary>
		/// Update, Save, Connect and Disconnect go to the sub-mapper that matches the object's
		/// class, not its stored type code.
		/// </summary>
		public override void Update(IBusinessObject obj) 
		{
			MapperFor(obj).Update(obj);
		}

		public override void Save(IBusinessObject obj, DataRow row)
		{
			MapperFor(obj).Save(obj, row);
		}

		public override void Connect(IBusinessObject obj) 
		{
			MapperFor(obj).Connect(obj);
		}

		public override void Disconnect(IBusinessObject obj) 
		{
			MapperFor(obj).Disconnect(obj);
		}

		/// <summary>
		/// Unlike MapperFor, this picks the sub-mapper from the row's type code, so the row decides
		/// how loading proceeds.
		/// </summary>
		public override void DoLoad(IBusinessObject obj, DataRow row) 
		{
			string typeCode = TypeCodeForRow(row);
			switch (typeCode)
			{
				case "f" :
					functionTypeMapper.DoLoad(obj, row);
					break;
				case "p" :
					productTypeMapper.DoLoad(obj, row);
					break;
				default:
					throw new Exception("unknown type");
			}
		}

		/// <summary>
		/// FunctionType is tested before ProductType; any other object throws.
		/// </summary>
		public Mapper MapperFor(IBusinessObject obj)
		{
			if (obj is FunctionType) 
				return functionTypeMapper;
			else if (obj is ProductType) 
				return productTypeMapper;
			else 
				throw new Exception("No mapper available");
		}
		#endregion
	}
	#endregion
}
