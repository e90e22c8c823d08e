namespace GALDALOR.BRIX.BRUM 
{
	/// <summary>
	/// Defines the dynamic roles on observations, both in PmodRef
	/// as well as on the C#-interface.
	/// </summary>
	public enum RecordingRoleSpec
	{
		/// <summary>
		/// Members mirror the role views on IRecording.
		/// </summary>
		Measurement,
		QualitativeRecording,
		/// <summary>
		/// Hypothesis and Projection have no role view on IRecording.
		/// </summary>
		Hypothesis,
		Projection,
		/// <summary>
		/// ActiveRecording has no matching view.
		/// </summary>
		ActiveRecording,
		RejectedRecording,
		AssociatedRecording,
		Presence,
		Absence,
		SimpleRecording
	}
}
