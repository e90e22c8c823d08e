using System;
namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Interface for a measurements.
	/// </summary>
	/// <remarks>
	/// Measurements are strongly related to a PhenomenonType. 
	/// </remarks>
	public interface IMeasurement : IRecording
	{
		#region type

		/// <summary>
		/// Property that returns the type of the measurment as a object of the class
		/// PhenomenonType.
		/// </summary>
		PhenomenonType PhenomenonType {get; set;} 

		#endregion // Type
		#region values
		/// <summary>
		/// Quantity and SetQuantity are both offered for setting the measured value.
		/// </summary>
		Quantity Quantity {get; set;}
		void SetQuantity(Quantity q);
		/// <summary>
		/// Ends this measurement's validity at the given time and returns a measurement carrying
		/// the new amount.
		/// </summary>
		IMeasurement Invalidate(decimal amount, DateTime validityEndedOn);


		#endregion // values

	}
}
