using System;
using System.Xml;
namespace GALDALOR.BRIX.BRUM
{
	///<summary>Interface IRecording.</summary>
	public interface IRecording : INamedObject, IRecordable
	{
		#region members
		/// <summary>
		/// Number or identifier (manufacturer's etc.) used by the measuring device.
		/// </summary>
		string Number {get; set;}
		/// <summary>
		/// Comment on the measurement.
		/// </summary>
		string Description {get; set;}
		/// <summary>
		/// Path to an associated image (or a collection of images???).
		/// </summary>
		string ImagePath {get; set;}
		/// <summary>
		/// The item attributed to this recording.
		/// <remarks>
		/// Each recording is made about Item only.
		/// </remarks>
		/// </summary>
		Item Item {get; set;}
		/// <summary>
		/// The target object of the recording.
		/// </summary>
		IRecordable Target {get; set;}

		/// <summary>
		/// The person (Party) associated to this Measurement for any reason.
		/// </summary>
		Party RecordedBy {get; set;}
		/// <summary>
		/// All items the recording is about; Item holds the single one.
		/// </summary>
		BusinessObjectCollection<Item> Items {get; set;}

		///<summary>
		///The person(s) (party) and their (optional) roles responsible for this rec
		///</summary>
		BusinessObjectCollection<Accountability> Accountabilities {get; set;}//( Was a read-only Property until 2005-01-24)
		/// <summary>
		/// The task this recording belongs to.
		/// </summary>
		ITask Task {get; set;}

		/// <summary>
		/// PmodRef Reference to the Capture Data on an item.(must go to database)
		/// </summary>
		string PmodRef { get; set; }
		/// <summary>
		/// The two location names are set together through SetLocation.
		/// </summary>
		string LocationName1 { get; set; }
		string LocationName2 { get; set; }
		/// <summary>
		/// Geometry of the recorded location.
		/// </summary>
		Geometry Location { get; set; }

		/// <summary>
		/// Recordings that assess this recording.
		/// </summary>
		BusinessObjectCollection<IRecording> Assessments { get; } // history of observations on this observation

		/// <summary>
		/// The task created to follow up this recording; AddFollowUpTask sets it.
		/// </summary>
		ITask FollowUpTask { get; set; }
		/// <summary>
		/// The protocol under which this recording was made.
		/// </summary>
		RecordingProtocol RecordingProtocol { get; set; }

		
		/// <summary>
		/// RecordedOn and ValidUntil bound the time this recording is valid.
		/// </summary>
		System.DateTime RecordedOn { get; set; }
		
		System.DateTime ValidUntil { get; set; }

		/// <summary>
		/// Replacement and Replaced link a recording to its successor and predecessor after
		/// Invalidate with a replacement.
		/// </summary>
		IRecording Replacement { get; set; }
		IRecording Replaced { get; set; }

		/// <summary>
		/// The recording that rejects this one; set by Reject.
		/// </summary>
		IRecording Rejected {get; set; }

		/// <summary>
		/// Marks the recording as a nonconformity; FindNonConformities selects on it.
		/// </summary>
		bool NonConformity { get; set; }
		/// <summary>
		/// Marks this as the primary recording.
		/// </summary>
		bool IsPrimary { get; set; }
		#endregion	// members


		///<summary>
		///Set the end date - and note replacement, if any.
		///</summary>
		void Invalidate(DateTime validityEndedOn);

		/// <summary>
		/// Ends validity at the given time and links the replacement recording.
		/// </summary>
		void Invalidate(IRecording replacement, DateTime validityEndedOn);

		///<summary>
		///Revalidate invalidated observation.
		///</summary>
		void Revalidate();



		///<summary>
		///tells if this observation is valid.
		///</summary>
		bool IsValid();

		///<summary>
		///tells if this observation is a presence.
		///</summary>
		bool IsPresence();

		/// <summary>
		/// tells if this observation is absence.
		/// </summary>
		bool IsAbsence();

		/// <summary>
		/// tells if this observationis measurement.
		/// </summary>
		bool IsMeasurement();

		/// <summary>
		/// Role tests, one for each kind of recording this interface has.
		/// </summary>
		bool IsSimpleRecording();
		bool IsQualitativeRecording();
		bool IsAssociatedRecording();
		/// <summary>
		/// True once Reject has been applied and not undone.
		/// </summary>
		bool IsRejected();


		///<summary>
		///make an observation that is a presence
		///</summary>
		IPresence MakePresence(RecordingConcept recordingConcept);

		/// <summary>
		/// Make an observation that is the opposite of the presence.
		/// </summary>
		/// <returns>An observation implementing <c>IAbsence</c>.</returns>
		IAbsence MakeAbsence(RecordingConcept recordingConcept);

		/// <summary>
		/// Rejects this recording, linking the rejecting recording and the time.
		/// </summary>
		void Reject(IRecording rejection, DateTime rejectedOn);
		/// <summary>
		/// Rejects this recording at the given time without a rejecting recording.
		/// </summary>
		void Reject(DateTime rejectedOn);
		/// <summary>
		/// Reverses a rejection.
		/// </summary>
		void UndoReject();

		/// <summary>
		/// Role views of this recording; each is null unless the recording plays that role.
		/// </summary>
		IPresence Presence { get; set; }
		IAbsence  Absence { get; set; }
		IMeasurement Measurement { get; set; }
		ISimpleRecording SimpleRecording { get; set; }
		/// <summary>
		/// Read-only, unlike the other role views.
		/// </summary>
		IQualitativeRecording QualitativeRecording { get; }
		/// <summary>
		/// The recording in its associated role.
		/// </summary>
		IAssociatedRecording AssociatedRecording { get; set; }
		/// <summary>
		/// The recording in its rejected role.
		/// </summary>
		IRejected RejectedRecording { get; set; }

		/// <summary>
		/// Adds an Assessment to the recording
		/// </summary>
		IRecording AddAssessment(IRecording anAssessment);

		/// <summary>
		/// The flag chooses whether the assessment's severity is aggregated into this recording.
		/// </summary>
		IRecording AddAssessment(IRecording anAssessment, bool aggregateSeverity);

		/// <summary>
		/// Removes an assessment earlier added.
		/// </summary>
		void RemoveAssessment(IAssociatedRecording anAssessment);

		/// <summary>
		/// Adds a follow-up task and returns it.
		/// </summary>
		ITask AddFollowUpTask(ITask aTask);
		/// <summary>
		/// Builds an associated recording from the given recordings as its basis.
		/// </summary>
		IAssociatedRecording MakeAssociatedRecording(Recordings basis);
		/// <summary>
		/// Returns a copy of this recording.
		/// </summary>
		IRecording Copy(); 
		/// <summary>
		/// Sets the locations and both location names at once.
		/// </summary>
		void SetLocation(BusinessObjectCollection<Item> locations, string locationName, string locationName2);


		/// <summary>
		/// Extra properties of the recording held as XML.
		/// </summary>
		XmlDocument Properties
		{
			get;
			set;
		}
		} // IRecording
	}
