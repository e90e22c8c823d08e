namespace GALDALOR.ShipRules.HSR {
	/// <summary>
	/// This exposes the rule constants.
	/// </summary>
	public abstract class IHSR_Ch6_Sc3_Buckling_Interface_Constants {
	}
}
