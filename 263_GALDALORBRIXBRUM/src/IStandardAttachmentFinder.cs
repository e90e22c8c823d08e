using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for IStandardAttachmentFinder.
	/// </summary>
	public interface IStandardAttachmentFinder : IFinder
	{
		/// <summary>
		/// Returns the standard attachments linked to the given identifier.
		/// </summary>
		Attachments FindFromReference(Guid oid);
	}
}
