namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface for a simple information (aka flag)
	/// </summary>
	/// <remarks>
	/// At the moment this is only used for the mobile client to represent
	/// simple information. In a complete solution all informations should be of this type. 
	/// A recording without any informations about the type (PhenomenonType) which 
	/// is a part of the bigger PmodRef. 
	/// An SimpleRecording only represents a attribute/ flag on the Item itself (example weld type: Fillet)
	/// </remarks>
	public interface ISimpleRecording : IRecording
	{	
		/// <summary>
		/// The flag value itself; being object, it holds any type, e.g. a weld type name.
		/// </summary>
		object RecordedValue { get; set; }	
	} // ISimpleRecording
}
