/*
 * A list of operating scopes whose FindAll asks the unit of work for the finder registered as
 * IOperatingScopeFinder and wraps its Find result in a new list.
 */
using System;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// A list of operating scopes.
	/// </summary>
	[Serializable]
	public class OperatingScopes : BusinessObjectList<OperatingScope> {
		
		public OperatingScopes(BusinessObject reference) : base(reference) {
		}

		public OperatingScopes() : base() {}

		public override BusinessObjectList<OperatingScope> FindAll (IUnitOfWork unitOfWork) {
			IOperatingScopeFinder finder = (IOperatingScopeFinder) unitOfWork.Finder("IOperatingScopeFinder");
			return new BusinessObjectList<OperatingScope>(finder.Find());
		}

	}
}
