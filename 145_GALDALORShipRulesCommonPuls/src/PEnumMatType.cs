namespace GALDALOR.ShipRules.Common.Puls
{

	//The different material types
	public enum PEnumMatType
	{
		/// <summary>
		/// The values are fixed at 0 and 1; the plate routine takes the material as the integer
		/// flag iAluMat.
		/// </summary>
		matSteel = 0,		//Steel
		matAluminium = 1	//Aluminium
	}
}
