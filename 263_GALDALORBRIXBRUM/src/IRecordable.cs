using System;
using System.IO;


namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface IRecordable
	/// <remarks>You should not try to implement this interface in a class, use BusinessObject.</remarks>
	/// </summary>
	public interface IRecordable : IBusinessObject
	{

		/// <summary>
		/// Whether this object has attachments; it can also be set.
		/// </summary>
		bool HasAttachment {get; set;}

		/// <summary>
		/// Adds an existing attachment to this object.
		/// </summary>
		void AddAttachment(Attachment attachment);

		/// <summary>
		/// Removes the attachment from this object; DeleteAttachment is the call that deletes one.
		/// </summary>
		void RemoveAttachment(Attachment attachment);

		/// <summary>
		/// Attachments of this object.
		/// </summary>
		BusinessObjectCollection<Attachment> Attachments{ get; }

		/// <summary>
		/// Builds and adds an attachment from file details, returning it.
		/// </summary>
		Attachment AddAttachment(string description, string filePath, string fileName, string fileExtension);

		/// <summary>
		/// Same as the overload without a stream, with the content read from the given stream.
		/// </summary>
		Attachment AddAttachment(string description, string filePath, string fileName, string fileExtension, Stream s);

		/// <summary>
		/// Deletes the attachment with the given identifier.
		/// </summary>
		void DeleteAttachment(Guid oid);

		/// <summary>
		/// Deletes every attachment of this object.
		/// </summary>
		void DeleteAttachments();

		/// <summary>
		/// History of all recordings that has been made about this object
		/// </summary>
		BusinessObjectCollection<IRecording> Recordings{ get; }

		/// <summary>
		/// Add recording.
		/// </summary>
		/// <remarks>
		/// Recount measured status of the RecordedObject.
		/// </remarks>
		IRecording AddRecording(IRecording recording);


		///
		/// <summary>
		/// Tells if the recordingConcept applies in regards to this recordable.
		/// </summary>
		bool HasRecording(RecordingConcept rc);

		///
		/// <summary>
		/// Answer whether a specific recording concept is present in this thing.
		/// </summary>
		bool IsPresent(RecordingConcept rc);

		///
		/// <summary>
		/// Get Presence. Get the existing presence observation of the parameter type
		/// which defines this thing. If the presence is non-existing, it is created.
		/// </summary>
		IPresence GetPresence(RecordingConcept rc);

		/// <summary>
		/// Records a presence of the concept under the given name and returns it.
		/// </summary>
		IPresence SetPresence(string name, RecordingConcept concept);

		/// <summary>
		/// Gets the absence observation for the concept.
		/// </summary>
		IAbsence GetAbsence(RecordingConcept rc);

		/// <summary>
		/// Records an absence of the concept under the given name and returns it.
		/// </summary>
		IAbsence SetAbsence(string name, RecordingConcept concept);
		///
		/// <summary>
		/// Tells if the recordingConcept applies in regards to this thing.
		/// </summary>
		bool IsAbsent(RecordingConcept rc);
		/// <summary>
		/// Gets the measurement of this object for the phenomenon type.
		/// </summary>
		IMeasurement GetMeasurement(PhenomenonType phenomenonType);


		///
		/// <summary>
		/// Attribute a quantity to this Observable.
		/// </summary>
		Quantity GetQuantity (PhenomenonType phenomenonType );


		///
		/// <summary>
		/// Set a quantity for a PT for this item.
		/// </summary>
		IMeasurement SetQuantity(PhenomenonType phenomenonType, Quantity quantity);


		/// <summary>
		/// Updates the status of this object from the recording; the flag tells whether it was
		/// added or taken away.
		/// </summary>
		void AggregateStatus(IRecording recording, bool recordingadded);
	}
}
