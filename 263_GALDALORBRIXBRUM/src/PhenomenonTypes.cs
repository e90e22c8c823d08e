using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// A business object list containing zero or more
	/// <see cref="PhenomenonType"/> instances.
	/// </summary>
	public class PhenomenonTypes : BusinessObjectList<GALDALOR.BRIX.BRUM.PhenomenonType>
	{
		public PhenomenonTypes(BusinessObject reference)
			: base(reference)
		{
		}

        public PhenomenonTypes()
        {
        }

        /// <summary>
        /// Wraps every PhenomenonType the finder returns, ignoring any reference object.
        /// </summary>
        public override BusinessObjectList<GALDALOR.BRIX.BRUM.PhenomenonType> FindAll(IUnitOfWork unitOfWork)
		{
			IPhenomenonTypeFinder finder = (IPhenomenonTypeFinder)unitOfWork.Finder("IPhenomenonTypeFinder");

            return new BusinessObjectList<PhenomenonType>(finder.Find());
		}
	}
}
