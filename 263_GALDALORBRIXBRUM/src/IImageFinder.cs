using System;

namespace GALDALOR.BRIX.BRUM
	{
		/// <summary>
		/// Summary description for IImageFinder.
		/// </summary>
		public interface IImageFinder : IFinder
		{
			/// <summary>
			/// Returns the images attached to the object whose identifier is given.
			/// </summary>
			Images FindFromReference(Guid oid);
		} // IImageFinder
	}
