/*
 * Enables the heel pintle bearing entry only for the BalancedWithShaft, BalancedWithSternPintle
 * and BalancedWithHeel rudder types, or for any type when DebugAllTreeEntriesOn is set.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	/// <summary>
	/// Rudder Heel Pintle Bearing information
	/// </summary>
	public class HeelPintleBearingModel : RudderBaseModel
	{
		public HeelPintleBearingModel(RudderData RudderData) : base(RudderData)
		{
		}

		public HeelPintleBearingModel(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		public override bool IsEnabled()
		{
			// For example, a Spade rudder yields false unless the debug flag is on.
			return RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.BalancedWithShaft || RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.BalancedWithSternPintle || RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.BalancedWithHeel || DebugAllTreeEntriesOn;
		}
	}
}
