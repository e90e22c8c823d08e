/*
 * Enables the horn pintle bearing entry only for SemiSpade rudders, or for every type while
 * DebugAllTreeEntriesOn is set; any other type, such as Spade, gives false.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
	/// <summary>
	/// Rudder Horn Pintle Bearing information
	/// </summary>
	public class HornPintleBearingModel : RudderBaseModel
	{
		public HornPintleBearingModel(RudderData RudderData) : base(RudderData)
		{
		}
		public HornPintleBearingModel(CompositeConcept parent, string name) : base(parent, name)
		{
		}

		public override bool IsEnabled()
		{
			return RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.SemiSpade || DebugAllTreeEntriesOn;
		}
	}
}
