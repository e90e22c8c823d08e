/*
 * Tree node models for rudder calculations built on RudderBaseModel, which differ in when the node
 * is enabled.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderDesignModel : RudderBaseModel
    {

        public RudderDesignModel(RudderData RudderData)
         : base(RudderData)
        {
        }

        public RudderDesignModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// The design node is enabled for every rudder type.
        /// </summary>
        public override bool IsEnabled()
        {
            return true;
        }
    }

    public class RudderFolder
    {
        public RudderFolder()
        {
        }
    }

    public class RudderHornModel : RudderBaseModel
    {
        public RudderHornModel(RudderData RudderData)
            : base(RudderData)
        {
        }

        public RudderHornModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// The horn node is enabled only for a semi-spade rudder, or for any rudder type while
        /// DebugAllTreeEntriesOn is set.
        /// </summary>
        public override bool IsEnabled()
        {
            return RudderData.RudderTypeEnum == GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Helpers.Rudder.ERudderType.SemiSpade || DebugAllTreeEntriesOn;
        }
    }

}
