namespace GALDALOR.ShipRules.Common.Puls
{

	//The different hazard rating factor patterns
    public enum PEnumHazPattern
    {
        /// <summary>
        /// Minus one marks a pattern that has not been chosen yet.
        /// </summary>
        hzpUndefined = -1,  //Hazard Rating Factor Pattern undefined
		/// <summary>
		/// Welded and extruded keep the values 0 and 1.
		/// </summary>
		hzpWelded = 0,		//Hazard Rating Factor Pattern, welded
		hzpExtruded = 1		//Hazard Rating Factor Pattern, extruded
	}
}
