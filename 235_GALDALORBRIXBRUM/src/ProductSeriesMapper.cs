/*
 * Maps product series rows stamped with type code "ps", creating ProductSeries objects and leaving
 * all loading and saving to ProductCommonMapper.
 */
using System;
using GALDALOR.BRIX.BRUM;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Productseries has no Instances
	/// </summary>
	public class ProductSeriesMapper:ProductCommonMapper
	{
		/// <summary>
		/// ProductCommonMapper filters and writes mTypeCode2 with this code, which keeps series
		/// rows apart from product rows.
		/// </summary>
		private const string TYPE_CODE = "ps";
		
		public override string TypeCode
		{
			get{return ProductSeriesMapper.TYPE_CODE;}
		}

		public new ProductSeries Find(Guid oid)
		{
			return AbstractFind(oid) as ProductSeries;
		}
		
		public override IBusinessObject CreateBusinessObject(Guid oid)
		{
			return new ProductSeries(oid,MapperRegistry.UnitOfWork);
		}

        public ProductSeriesMapper(Pmod2DataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) { }	
	
	}
}
