using System;
namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface IPresence (is a qualitative measurement).
	/// <remarks>
	/// For example, a presence can be the obsevation that a bolt is corroded.
	/// </remarks>
	/// </summary>
	public interface IPresence : IQualitativeRecording
	{
		/// <summary>
		/// Close the presence so that it is no longer active.
		/// </summary>
		/// <returns>Returns a closure qualitative observation 
		/// (implementing IQualitativeRecording) only containg the closing date.</returns>
		IQualitativeRecording Close();

		/// <summary>
		/// Close the presence and give back the date of closure.
		/// </summary>
		/// <param name="closedOn">Date and time at which the object was closed.</param>
		/// <returns>Returns a closure qualitative observation 
		/// (implementing IQualitativeRecording) with the date/time of closing only.</returns>
		IQualitativeRecording Close(DateTime closedOn);

		/// <summary>
		/// Create a proposedTask to follow up the presence.
		/// </summary>
		/// <param name="closedOn">Date and time at which the object was closed.</param>
		/// <param name="followUp">the proposed task</param>
		/// <returns>Returns a closure qualitative observation 
		/// (implementing IQualitativeRecording) with the date/time of closing and the new task only.</returns>
		IQualitativeRecording Close(DateTime closedOn, ITask followUp);

		/// <summary>
		/// Make an observation that is the opposite of the presence.
		/// </summary>
		/// <returns>An observation implementing IAbsence.</returns>
		IAbsence MakeAbsence();
	}
}
