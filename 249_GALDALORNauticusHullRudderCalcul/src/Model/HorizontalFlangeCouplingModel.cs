/*
 * Enables the horizontal flange coupling entry for every rudder type except SemiSpade and
 * TrunkExtended.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	/// <summary>
	/// Rudder Horizontal Flange Coupling
	/// </summary>
	public class HorizontalFlangeCouplingModel : RudderBaseModel
	{
		public HorizontalFlangeCouplingModel(RudderData RudderData) : base(RudderData)
		{
		}

		public HorizontalFlangeCouplingModel(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		public override bool IsEnabled()
		{
			// A Spade rudder therefore yields true here; DebugAllTreeEntriesOn, tested after the
			// && pair, enables any type.
			return RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.SemiSpade && RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.TrunkExtended || DebugAllTreeEntriesOn;
		}
	}
}
