namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// This class holds a number of units.
	/// </summary>
	public class Units : BusinessObjectList<Unit> {

		/// <summary>
		/// Collection of measurement units.
		/// </summary>
		public Units(BusinessObject reference) : base(reference) {
		}

		public Units() {
		}

		public override BusinessObjectList<Unit> FindAll(IUnitOfWork unitOfWork) {
			IUnitFinder unitFinder = (IUnitFinder)unitOfWork.Finder("IUnitFinder");
			return new BusinessObjectList<Unit>(unitFinder.Find());
		}
	}
}
