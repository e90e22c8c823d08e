/*
 * Enables the solid-parts connection entry for every rudder type except Spade and
 * BalancedWithHeel.
 */
using GALDALOR.Commons.Plugin.Service.Model;
#pragma warning disable CS1591

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	public class ConnectionsWithSolidPartsModel : RudderBaseModel
	{
		public ConnectionsWithSolidPartsModel(RudderData RudderData) : base(RudderData)
		{
			
		}

		public ConnectionsWithSolidPartsModel(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		public override bool IsEnabled()
		{
			// Since && binds before ||, DebugAllTreeEntriesOn turns the entry on for any rudder
			// type.
			return RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.Spade && RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.BalancedWithHeel|| DebugAllTreeEntriesOn;
		}
	}
}
