namespace GALDALOR.ShipRules.HSR {
	/// <summary>
	/// This exposes the rule constants.
	/// </summary>
	public abstract class IHSRCommonType_Constants {
	}
}
