using System;
using System.Text;

namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// List of recordings keyed by oid.
	/// </summary>
	public class Recordings : BusinessObjectList<IRecording> {
		public Recordings() : base() { }
		public Recordings(BusinessObject reference) : base(reference) { }
		public Recordings(ItemList<IBusinessObject> list) : base(list) { }

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (IRecording recording in Values) {
				sb.Append(recording.ToString());
				sb.Append(", ");
			}
			// Removes the trailing comma and space; an empty list gives "".
			return sb.Length > 2 ? sb.ToString().Substring(0, sb.Length - 2) : "";
		}
		
		/// <summary>
		/// Retrieves all recordings in the database
		/// </summary>
		/// <param name="unitOfWork">intermediate work space</param>
        public override BusinessObjectList<IRecording> FindAll(IUnitOfWork unitOfWork) {
            // Uses the as cast, so a missing or mismatched finder surfaces as a null reference on
            // the next line.
            IRecordingFinder recordingFinder = unitOfWork.Finder("IRecordingFinder") as IRecordingFinder;
            return new BusinessObjectList<IRecording>(recordingFinder.Find());
        }
        
		/// <summary>
		/// If the value passed in is a RecordingRole then its RecordingCore
		/// is added, otherwise the value is added as it is.
		/// </summary>
		/// <param name="key">unique identifier for recording</param>
		/// <param name="aValue">value to add</param>
		public void Add(Guid key, IRecording aValue) {
			// Roles are stored by their core, so every entry refers to the shared core object.
			if (aValue is RecordingCore) {
				base.Add(key, aValue);
			} else {
				// A value that is neither a core nor a role is null after the as cast, so the Core
				// access throws.
				base.Add(key, (aValue as RecordingRole).Core);
			}
		}


	}
}
