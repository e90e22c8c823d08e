/*
 * Maps concrete products, stamping rows with type code "p" and creating Product objects for them.
 * Loading adds two links to the shared product fields. One is the fulfilled design, read from
 * "C_OID1" through the part library design mapper. The other is the product's instances, which are
 * components held in another data set holder.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for ProductMapper.
	/// </summary>
	public class ProductMapper:ProductCommonMapper
	{
		private const string TYPE_CODE = "p";
		
		public override string TypeCode
		{
			get{return ProductMapper.TYPE_CODE;}
		}
		
		public ProductMapper(Pmod2DataSetHolder dataSetHolder, MapperRegistry mapperRegistry):base(dataSetHolder,mapperRegistry){}

		public new Product Find(Guid oid)
		{
			return AbstractFind(oid) as Product;
		}
		
			public override IBusinessObject CreateBusinessObject(Guid oid)
			{
				return new Product(oid,MapperRegistry.UnitOfWork);
			}
		
			public override void DoLoad(IBusinessObject obj, DataRow row)
			{						
				base.DoLoad(obj, row);				
				Product product = obj as Product;										  
				// A null "C_OID1" leaves Fulfills unset.
				if(!row.IsNull("C_OID1")) product.Fulfills = MapperRegistry.PartLibDesign().Find((Guid)row["C_OID1"]);				
				
				LoadInstances(product);	
			}
			public void LoadInstances(Product product)
			{
				// Components are loaded through the component mapper from the CItem table of its
				// Pmod data set holder, with "rComponentClassifier" as the collection column.
				CollectionLoader<Component> loader = new CollectionLoader<Component>(MapperRegistry.Component(), Cache);	
				loader.StoredProcedure = "SPXBMR_ComponentsByClassifier";
				loader.Reference = product.Oid;
                loader.Table = (MapperRegistry.Component().DataSetHolder as PmodDataSetHolder).PmodData.CItemTable;
				loader.CollectionSort = "rComponentClassifier";
				loader.Attach(product.Instances);
			}
	}
}
