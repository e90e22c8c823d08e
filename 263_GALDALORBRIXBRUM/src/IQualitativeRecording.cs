using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface for a qualiative measurements. The interface will log severity.
	/// </summary>
	/// <remarks>
	/// Recording-Concepts are strongly related to a Measurement-Type.
	/// </remarks>
	public interface IQualitativeRecording : IRecording
	{
		/// <summary>
		/// Property that returns the recording-concept as a object of the class
		/// RecordingConcept.
		/// </summary>
		RecordingConcept RecordingConcept {get; set;} 

		/// <summary>
		/// Severity values are plain integers; this interface sets no range on them.
		/// </summary>
		int Severity {get; set;} 
		/// <summary>
		/// Possible severity, kept apart from the recorded Severity.
		/// </summary>
		int PossibleSeverity {get; set;} 
		/// <summary>
		/// Available severity, kept apart from the recorded Severity.
		/// </summary>
		int AvailableSeverity {get; set;} 

		/// <summary>
		/// Invalidates this recording for the given locations.
		/// </summary>
		void Invalidate(BusinessObjectCollection<Item> locations);

		/// <summary>
		/// Finds the phenomenon above this recording for the given phenomenon type.
		/// </summary>
		Phenomenon GetSuperType(PhenomenonType phenomenonType);
		/// <summary>
		/// Same lookup, with the phenomenon type given by name.
		/// </summary>
		Phenomenon GetSuperType(string phenomenonType);
	}
}
