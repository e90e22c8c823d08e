namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
	/// <summary>
	/// Direction of the long side.
	/// </summary>
	public enum LongSideDirectionEnum
	{
        /// <summary>
        /// There is no member for zero, so a default-initialised field matches no named direction.
        /// </summary>
        Longitudinal = 1,
        Transverse = 2
    };
    
    public enum EnumStiffenerEndFixity
	{
        /// <summary>
        /// Zero is the default, so an unset end fixity reads as BothEndsFixed.
        /// </summary>
        BothEndsFixed = 0,
        OneEndSimplySupported = 1,
        NonContinuousSimplySupportedEnds = 2,
        // names the transverse bulkhead plugin (206) uses
        Free,
        NotDefined,
        };
}
