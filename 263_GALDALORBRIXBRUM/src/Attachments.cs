using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// A list of attachments.
	/// </summary>
	[Serializable]
	public class Attachments : BusinessObjectList<Attachment> {
		
		public Attachments() : base() {
		}
		public Attachments(BusinessObject reference) : base(reference) {
		}
	}
}
