/*
 * A product kind built entirely on ProductCommon with no state of its own; each constructor passes
 * its arguments straight to the matching base constructor.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class ProductSeries: ProductCommon
	{
		internal ProductSeries(Guid oid, IUnitOfWork unitOfWork): base(oid, unitOfWork) {}

		public ProductSeries(string aName, string aShortName, string aNumber, string aDescription,
			ProductType aType, IUnitOfWork unitOfWork): base(aName, aShortName, aNumber, aDescription,
			aType, unitOfWork) {}

		public ProductSeries(string aName, string aShortName, string aNumber, string aDescription,
			ProductType aType, Item aWhole, IUnitOfWork unitOfWork): base(aName, aShortName, aNumber,
			aDescription, aType, aWhole, unitOfWork) {}
	}
}
