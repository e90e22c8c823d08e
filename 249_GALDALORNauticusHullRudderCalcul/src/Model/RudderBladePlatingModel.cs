/*
 * Rudder blade plating model that is always enabled, so it applies to every rudder type whatever
 * the debug flag holds.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderBladePlatingModel : RudderBaseModel
    {
        public RudderBladePlatingModel( RudderData RudderData) : base(RudderData)
        {
        }

        public RudderBladePlatingModel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, String name) : base(parent, name)
        {
        }

        public override bool IsEnabled()
        {
            return true;
        }
    }
}
