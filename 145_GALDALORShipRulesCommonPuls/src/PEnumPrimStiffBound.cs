namespace GALDALOR.ShipRules.Common.Puls
{

	//The different primary stiffener boundary types
	public enum PEnumPrimStiffBound
	{
		/// <summary>
		/// These values match the iPrimStiffBound integer of the panel routines.
		/// </summary>
		psbContStiff = 0,
		psbSnipStiff = 1	
	}
}
