using System;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// Translates from the database format to the business objects.
	///             - Attachments
	/// </summary>
	public interface IAttachmentFinder : IFinder {
		
		/// <summary>
		/// Returns the attachments that belong to the object with the given oid.
		/// </summary>
		Attachments FindFromReference(Guid oid);
    }
}
