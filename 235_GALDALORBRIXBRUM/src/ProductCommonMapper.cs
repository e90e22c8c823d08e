/*
 * Holds the mapping shared by ProductMapper and ProductSeriesMapper for rows of the CItem2 table.
 * Its object id column is "C_OID2", and its mTypeCode2 column records which subclass wrote the
 * row. Creating or finding through this class itself throws, so the subclasses supply the concrete
 * objects, while loading, saving, part links and the handling of products that fulfil a design
 * live here. A product fulfilling a design is written into the design's existing row found through
 * PartLibDesignView, and deleting such a product only clears its id from that row.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for ProductCommonMapper.
	/// </summary>
	public class ProductCommonMapper:AbstractItemMapper
	{
		private const string TYPE_CODE = "pc";
		
		public override string TypeCode
		{
			get{return ProductCommonMapper.TYPE_CODE;}
		}
		
		public ProductCommonMapper(Pmod2DataSetHolder dataSetHolder, MapperRegistry mapperRegistry):base(dataSetHolder,mapperRegistry){}

        public override string C_OIDColumn
        {
            get
            {
                return "C_OID2";
            }
        }

		protected override DataTable Table
		{
			get{return Pmod2DataSetHolder.Pmod2Data.CItem2Table;}
		}	
		protected Pmod2DataSetHolder Pmod2DataSetHolder
		{
			get{return (Pmod2DataSetHolder) DataSetHolder;}
		}	
		
		public ProductCommon Find(Guid oid)
		{
			throw new NotSupportedException("Can't call find on abstract superclass productcommon");
		}
		
		/// <summary>
		/// The filter includes mTypeCode2, so a subclass mapper only matches rows stamped with its
		/// own code. The type's main subtypes are then searched recursively and the first hit wins.
		/// </summary>
		protected Guid DoFind(string number, ProductType type)
		{
			if(type == null) return Guid.Empty;
			string[] param = {type.Oid.ToString(), number, TypeCode};
			string filter = string.Format("rType2='{0}' and mNumber2='{1}' and mTypeCode2='{2}'", param);
			DataRow[] rows = Table.Select(filter);
			if(rows.Length > 0) return (Guid) rows[0]["C_OID2"];
			foreach(ProductType subType in type.MainSubTypes.Data.Values)
			{
				Guid result = DoFind(number, subType);
				if(result != Guid.Empty) return result;
			}
			return Guid.Empty;
		}
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			throw new NotSupportedException("Can't call create bo on abstract superclass productcommon");
		}
		protected DataRow FindRowFromDesignGuid(Guid oid)
		{
			int rowInDataView = Pmod2DataSetHolder.PartLibDesignView.Find(oid);
			return rowInDataView == -1 ? null : Pmod2DataSetHolder.PartLibDesignView[rowInDataView].Row;
		}
			
		protected override DataRow FindRowInDataSet(Guid oid)
		{
			int rowInDataView = Pmod2DataSetHolder.ProductView.Find(oid);
			return rowInDataView == -1 ? null : Pmod2DataSetHolder.ProductView[rowInDataView].Row;
		}

		/// <summary>
		/// Loading is bracketed by MarkLoading and MarkLoaded, with DoLoad and the attachments run
		/// in between. The oid comes from "C_OID2", not from the row's own "C_OID".
		/// </summary>
		protected override IBusinessObject Find(DataRow row)
		{
			BusinessObject bo = CreateBusinessObject((Guid)row["C_OID2"]) as BusinessObject;			
			bo.MarkLoading();
			DoLoad(bo,row);
			LoadAttachments(bo);
			bo.MarkLoaded();
			return bo;
		}
		/// <summary>
		/// With no Fulfills, or no row for the fulfilled design in PartLibDesignView, a normal
		/// insert is done. Otherwise the product's fields are saved into the design's row, which
		/// then carries both ids.
		/// </summary>
		public override Guid Insert(IBusinessObject obj)
		{
            ProductCommon proCommon = obj as ProductCommon;
            if(proCommon.Fulfills == null) base.Insert(obj);
            else
            {
			    DataRow row = FindRowFromDesignGuid(proCommon.Fulfills.Oid);
			    if(row == null) base.Insert(obj);
			    else Save(obj,row);
            } 
            return obj.Oid;
		}

		/// <summary>
		/// Load runs first so that Fulfills is known. A fulfilling product's shared row is kept and
		/// only its "C_OID2" is cleared, leaving the design's data in place.
		/// </summary>
		public override void Delete(IBusinessObject obj)
		{		
			Load(obj);
            ProductCommon proCommon = obj as ProductCommon;
            if (proCommon.Fulfills == null) base.Delete(obj);
            else
            {
			    DataRow row = FindRow(obj.Oid);
			    if(row != null) row["C_OID2"] = DBNull.Value;
            }
		}

		public override void DoLoad(IBusinessObject obj, DataRow row)
		{
			base.DoLoad(obj, row);
			
			Pmod2Data.CItem2 productData = (Pmod2Data.CItem2) row; 
			ProductCommon product = (ProductCommon) obj;
			product.Name = productData.mName2;
			product.ShortName = productData.mShortName2;
			product.Description = productData.mDescription2;
			product.Number = productData.mNumber2;
			product.NumberOfChildren = productData.mNChildren2;
					
					// ProductType is resolved by oid from rType2, and the part and whole
					// collections are attached after the scalar fields.
					ProductTypeMapper productTypeMapper = MapperRegistry.ProductType();
				product.ProductType = productTypeMapper.Find(productData.rType2);
				LoadParts(product);
				LoadWholes(product);
		}
		/// <summary>
		/// Parts and wholes read the same association table from opposite ends. Here "rWhole" holds
		/// this product's oid, and "CItem2" is set as the target table for the part rows.
		/// </summary>
		protected virtual void LoadParts(ProductCommon productCommon)
		{
			AssociationTableLoader<Item> loader = new AssociationTableLoader<Item>(DataSetHolder, this,Cache);
			loader.Table = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable;
			loader.StoredProcedure = "SPXBMR_Item2Parts";
			loader.TargetTableName = "CItem2";
			loader.TargetStoredProcedure = "SPXBMR_Item2Parts2";	
			loader.Reference = productCommon.Oid;
			loader.CollectionSort = "rWhole";
			loader.Attach(productCommon.Parts);
		}
		/// <summary>
		/// Works in the opposite direction to LoadParts, with "rPart" holding this product's oid.
		/// </summary>
		protected virtual void LoadWholes(ProductCommon productCommon)
		{
			AssociationTableLoader<ProductCommon> loader = new AssociationTableLoader<ProductCommon>(DataSetHolder, this, Cache);
			loader.Table = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable;
			loader.StoredProcedure = "SPXBMR_Item2Wholes";
			loader.Reference = productCommon.Oid;
			loader.CollectionSort = "rPart";
			loader.Attach(productCommon.Wholes);
		}
        /// <summary>
        /// "C_OID" is the row's own id and is generated only if empty, while "C_OID2" always gets
        /// the object's oid. A placeholder timestamp is written only when the row has none, and the
        /// holder is marked dirty before the fields are copied.
        /// </summary>
        public override void Save(IBusinessObject obj, DataRow row)
		{
			if(row.IsNull("C_OID")) row["C_OID"] = GuidGenerator.GetUniqueInstance().GetNextGuid();
			row["C_OID2"] = obj.Oid;
			row["C_UID"] = MapperRegistry.User;
			if(row.IsNull("C_TSTAMP")) row["C_TSTAMP"] = new byte[]{255, 255, 255, 255, 255, 255, 255, 255};
			DataSetHolder.MarkDirty();
			ProductCommon productCommon = (ProductCommon) obj;
			Pmod2Data.CItem2 productData = (Pmod2Data.CItem2)row;
			productData.mName2 = productCommon.Name;
			productData.mShortName2 = productCommon.ShortName;
			productData.mNumber2 = productCommon.Number;
			productData.mDescription2 = productCommon.Description;
			// Stamps the subclass's code so that DoFind in that subclass will match this row
			// later.
			productData.mTypeCode2 = TypeCode;
			productData.mNChildren2 = productCommon.NumberOfChildren;
			// A null Type leaves any existing rType2 untouched.
			if(productCommon.Type != null) productData.rType2 = productCommon.Type.Oid;
			// Part links are rewritten only when the collection was loaded, so saving a product
			// whose parts were never read keeps its existing links.
			if(productCommon.Parts.IsLoaded)
			{
				DeleteParts(productCommon);
				AddParts(productCommon);
			}
		}
        private void DeleteParts(ProductCommon pc)
        {
            DataRow[] rows = PartRows(pc.Oid);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }
        private DataRow[] PartRows(Guid oid)
        {
            return FindRows(oid,"rWhole",Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable);
        }
        /// <summary>
        /// Pairs still present reuse their deleted row through RejectChanges instead of becoming a
        /// delete plus an insert. For example, old parts A and B with new parts B and C leave A's
        /// row deleted, restore B's row and add one row for C.
        /// </summary>
        private void AddParts(ProductCommon pc)
        {
            foreach (ProductCommon p in pc.Parts)
            {
               DataRow deletedRow = FindDeletedRow(pc.Oid, "rWhole", p.Oid, "rPart",
                   Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable);
               if (deletedRow != null)
               {
                   deletedRow.RejectChanges();
                   continue;
               }
               Pmod2Data.R_Item2Part_whole row = Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable.NewR_Item2Part_whole();
               row.rPart = p.Oid;
               row.rWhole = pc.Oid;
               Pmod2DataSetHolder.Pmod2Data.R_Item2Part_wholeTable.AddR_Item2Part_whole(row);
            }
        }

	}
}
