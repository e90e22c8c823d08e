/*
 * Marks the neck bearing entry enabled for every rudder type except balanced-with-shaft and
 * balanced-with-stern-pintle. The shared debug flag overrides that exclusion.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class NeckBearingModel : RudderBaseModel
    {
        public NeckBearingModel(RudderData RudderData) : base(RudderData)
        {
        }

        public NeckBearingModel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, String name) : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            // Both type checks must fail for false, and the debug flag then forces true even for
            // the two excluded types.
            return (RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.BalancedWithShaft
                    && RudderData.RudderTypeEnum != Helpers.Rudder.ERudderType.BalancedWithSternPintle)
                   || DebugAllTreeEntriesOn;
        }

    }
}
