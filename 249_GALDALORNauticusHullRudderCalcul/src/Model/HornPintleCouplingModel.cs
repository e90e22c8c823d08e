/*
 * Enables the horn pintle coupling entry only for SemiSpade rudders, or for every rudder type
 * while DebugAllTreeEntriesOn is set.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	/// <summary>
	/// Rudder Horn Pintle Coupling information
	/// </summary>
	public class HornPintleCouplingModel : RudderBaseModel
	{
		public HornPintleCouplingModel(RudderData RudderData) : base(RudderData)
		{
		}
		public HornPintleCouplingModel(CompositeConcept parent, string name) : base(parent, name)
		{

		}

		public override bool IsEnabled()
		{
			// Any other type, such as BalancedWithHeel, returns false.
			return RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.SemiSpade || DebugAllTreeEntriesOn;
		}
	}
}
