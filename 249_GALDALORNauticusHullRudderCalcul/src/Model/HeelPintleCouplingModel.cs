/*
 * Enables the heel pintle coupling entry for every rudder type except SemiSpade, Spade and
 * TrunkExtended.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	/// <summary>
	/// Rudder Heel Pintle Coupling information
	/// </summary>
	public class HeelPintleCouplingModel : RudderBaseModel
	{
		public HeelPintleCouplingModel(RudderData RudderData) : base(RudderData)
		{
		}
		public HeelPintleCouplingModel(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		public override bool IsEnabled()
		{
			// The three inequalities are grouped before ||, so BalancedWithHeel gives true and the
			// debug flag overrides all three exclusions.
			return RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.SemiSpade && RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.Spade && RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.TrunkExtended || DebugAllTreeEntriesOn;
		}
	}
}
