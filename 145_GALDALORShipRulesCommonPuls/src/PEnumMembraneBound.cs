namespace GALDALOR.ShipRules.Common.Puls
{

    //The different membrane boundary types
    public enum PEnumMembraneBound
    {
		/// <summary>
		/// These values match the iMembraneBound integer of the plate routine, so they must not be
		/// renumbered.
		/// </summary>
		mbeIntegrated = 0,	// Integrated, e.g. bottom structure 
		mbeGirderTrans = 1, // Transverse Girder, e.g. Transverse frames and bulkheads
		mbeGirderLong = 2	// Longitudinal Girder, e.g. Side Shell and Horizontal Longitudinal Bulkheads
	}
}
