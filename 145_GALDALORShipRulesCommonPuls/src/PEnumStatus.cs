namespace GALDALOR.ShipRules.Common.Puls
{

	//The different status
	public enum PEnumStatus
	{
		/// <summary>
		/// eOK is 1 and eNotOK is 0, so a cast from a stored integer or a 0/1 flag gives the
		/// matching status. eNA is 2.
		/// </summary>
		eOK = 1,
		eNotOK = 0,
		eNA = 2
	}
}
