using System;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM
{
	///<summary>
	///Base interface for other finders. All DB query classes for retrieving data to build an instance
	///should implement this class since UnitOfWork will assume this interface.
	///</summary>
	public interface IFinder 
	{
		/// <summary>
		/// Find loads the object with the given oid. Exists checks for it by oid. The parameterless
		/// Find returns every object.
		/// </summary>
		IBusinessObject Find(Guid oid);
		IBusinessObject Exists(Guid oid);
		ItemList<IBusinessObject> Find();
	}
}
