/*
 * Maps product types held in the CItemType table of the knowledge data set. That table also holds
 * other item types, so rows are told apart by their mTypeCode value "p". Name lookups check new
 * objects in the unit of work, then the table, and fill the holder only while it reports not yet
 * filled. Loading a type resolves its main super type through the same mapper and attaches its
 * super and sub type collections from the hierarchy table, and Connect and Disconnect carry the
 * same links into and out of a unit of work.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;


namespace GALDALOR.BRIX.BRUM
{
	public class ProductTypeMapper: Mapper, IProductTypeFinder
	{
		public const string TYPE_CODE = "p";
		
		public override string TypeCode
		{
			get{return ProductTypeMapper.TYPE_CODE;}
		}
		
		public ProductTypeMapper(PmodKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry):base(dataSetHolder,mapperRegistry){}
		
		private PmodKnownledgeDataSetHolder PmodKnownledgeDataSetHolder
		{
			get{return (PmodKnownledgeDataSetHolder) DataSetHolder;}
		}
		
		protected override DataTable Table
		{
			get{return PmodKnownledgeDataSetHolder.PmodKnownledgeData.CItemTypeTable;}
		}
		
		public ProductType Find(Guid oid)
		{
			return (ProductType) AbstractFind(oid);
		}
		
		private ProductType FindInNewObjects(string name)
		{
			IdentityMap newObjects = MapperRegistry.UnitOfWork.NewObjects;
	
			foreach(object obj in newObjects.Values)
			{
				if (obj is ProductType)
				{
					ProductType productType = (ProductType) obj;
					if(string.Compare(productType.Name,name) == 0) return productType;					
				}
			}
			return null;
		}
		
		/// <summary>
		/// Single quotes in the name are doubled so the Select expression stays valid; for example,
		/// O'Ring becomes O''Ring. A null name is formatted as an empty string.
		/// </summary>
		private ProductType FindInDataSet(string name)
		{
			string filter = string.Format("mName='{0}' and mTypecode='{1}'", name == null ? null : name.Replace("'", "''"), TypeCode);
			DataRow[] rows = Table.Select(filter);
			if(rows.Length > 0)
			{
				return (ProductType) Find(rows[0]);
			}
			return null;
		}
		
		/// <summary>
		/// After a miss in new objects and in the table, the holder is filled only if it was not
		/// filled yet, and the table is searched once more. Null means not found.
		/// </summary>
		public ProductType Find(string name)
		{
			ProductType result = FindInNewObjects(name);
			if(result != null) return result;
			result = FindInDataSet(name);
			if(result != null) return result;
			if(!PmodKnownledgeDataSetHolder.Filled)
			{
				PmodKnownledgeDataSetHolder.Fill(name);
			}
			result = FindInDataSet(name);
			return result;
		}
		/// <summary>
		/// Fills with an empty name when not yet filled, then keeps only rows whose mTypeCode
		/// equals "p".
		/// </summary>
		public override ItemList<IBusinessObject> Find()
		{
			ItemList<IBusinessObject> result = new ItemList<IBusinessObject>();	
			if(!PmodKnownledgeDataSetHolder.Filled)
			{
				PmodKnownledgeDataSetHolder.Fill("");
			}		
			foreach(DataRow row in Table.Rows)
			{
				if((string)row["mTypeCode"] == TypeCode) result.Add(Find((Guid)row["C_OID"]));
			}
			return result;
		}
		
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new ProductType(oid,MapperRegistry.UnitOfWork);
		}
		
		/// <summary>
		/// A non-null rSuper is resolved through the same mapper, so loading one type also loads
		/// its chain of main super types.
		/// </summary>
		public override void DoLoad(IBusinessObject obj, DataRow row)
		{	
			PmodKnownledgeData.CItemType data = (PmodKnownledgeData.CItemType) row;
			ProductType itemType = (ProductType) obj;
			itemType.Name = data.mName;
			itemType.Code = data.mCode;
			if(!data.IsrSuperNull()) itemType.MainSuperType = MapperRegistry.ProductType().Find(data.rSuper);
			LoadSuperTypes(itemType);
			LoadSubTypes(itemType);

		}
		/// <summary>
		/// Super and sub types come from the same hierarchy table through the ItemType mapper, read
		/// with "rSub" here and "rSuper" in LoadSubTypes.
		/// </summary>
		public void LoadSuperTypes(ProductType itemType)
		{
			AssociationTableLoader<ProductType> loader = new AssociationTableLoader<ProductType>(DataSetHolder,MapperRegistry.ItemType(),Cache);
			loader.Table = PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable;
			loader.Reference = itemType.Oid;
			loader.CollectionSort = "rSub";
			loader.Attach(itemType.SuperTypes);
		}

		public void LoadSubTypes(ProductType itemType)
		{
			AssociationTableLoader<ProductType> loader = new AssociationTableLoader<ProductType>(DataSetHolder,MapperRegistry.ItemType(),Cache);
			loader.Table = PmodKnownledgeDataSetHolder.PmodKnownledgeData.AItemType_HierarchyTable;
			loader.Reference = itemType.Oid;
			loader.CollectionSort = "rSuper";
			loader.Attach(itemType.MainSubTypes);
		}
		/// <summary>
		/// base.Save runs first, then the typed fields are copied. A missing main super type stores
		/// null in rSuper rather than keeping an older value.
		/// </summary>
		public override void Save(IBusinessObject obj, DataRow row)
		{	
			base.Save(obj,row);
			ProductType itemType = (ProductType) obj;
			PmodKnownledgeData.CItemType data = (PmodKnownledgeData.CItemType) row;
			data.mName = itemType.Name;
			data.mCode = itemType.Code;
			data.mTypeCode = TypeCode;
			if(itemType.MainSuperType != null) data.rSuper = itemType.MainSuperType.Oid;
			else data.SetrSuperNull();
		}
		
		/// <summary>
		/// Without a unit of work only base.Connect runs. Otherwise a loaded main super type is
		/// connected as is, an unloaded one is replaced by the instance found by its oid, and both
		/// collections are connected and reattached.
		/// </summary>
		public override void Connect(IBusinessObject obj)
		{
			base.Connect(obj);
			ProductType productType = obj as ProductType;
			IUnitOfWork uow = obj.UnitOfWork;
			if(uow == null) return;
			if(productType.MainSuperType != null) 
			{
				if(productType.MainSuperType.IsLoaded)
					productType.MainSuperType.Connect(uow);
				else productType.MainSuperType =MapperRegistry.ProductType().Find(productType.MainSuperType.Oid);
			}

			productType.MainSubTypes.Connect(uow);
			LoadSubTypes(productType);
			productType.SuperTypes.Connect(uow);
			LoadSuperTypes(productType);
		}

		/// <summary>
		/// Mirrors Connect but reloads nothing: after base.Disconnect each link is just
		/// disconnected.
		/// </summary>
		public override void Disconnect(IBusinessObject obj)
		{
			base.Disconnect(obj);
			ProductType productType = obj as ProductType;
			if(productType.MainSuperType != null) productType.MainSuperType.Disconnect();
			productType.MainSubTypes.Disconnect();
			productType.SuperTypes.Disconnect();
		}
	}
}
