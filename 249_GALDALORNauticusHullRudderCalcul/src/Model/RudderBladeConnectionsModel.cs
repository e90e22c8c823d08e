/*
 * Enables the blade connections entry only for spade, semi-spade, balanced-with-heel and
 * balanced-with-stern-pintle rudders, or for any rudder type when the shared debug flag is on.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderBladeConnectionsModel : RudderBaseModel
    {
        public RudderBladeConnectionsModel(RudderData RudderData) : base(RudderData)
        {
        }

        public RudderBladeConnectionsModel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, String name) : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            // Any other type, such as balanced-with-shaft, yields false unless debugging is on.
            return RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.Spade
                   || RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.SemiSpade
                   || RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.BalancedWithHeel
                   || RudderData.RudderTypeEnum == Helpers.Rudder.ERudderType.BalancedWithSternPintle
                   || DebugAllTreeEntriesOn;
        }
    }
}
