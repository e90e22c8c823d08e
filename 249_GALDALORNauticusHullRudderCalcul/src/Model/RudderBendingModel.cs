/*
 * Rudder bending model that reports itself enabled for every rudder type, ignoring both the rudder
 * data and the debug flag.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderBendingModel : RudderBaseModel
    {
        public RudderBendingModel(RudderData RudderData) : base(RudderData)
        {
        }

        public RudderBendingModel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, String name) : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            return true;
        }
    }
}
