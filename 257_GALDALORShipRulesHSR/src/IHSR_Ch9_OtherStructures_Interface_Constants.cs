namespace GALDALOR.ShipRules.HSR {
	/// <summary>
	/// This exposes the rule constants.
	/// </summary>
	public abstract class IHSR_Ch9_OtherStructures_Interface_Constants {
	}
}
