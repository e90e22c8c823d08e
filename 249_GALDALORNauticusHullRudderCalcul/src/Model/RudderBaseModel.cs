/*
 * Base for the rudder models: it holds the rudder input data and a static debug switch shared by
 * all models, and offers a virtual enabled check that each subclass overrides for its rudder
 * types.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model
{
    public class RudderBaseModel : GALDALOR.Commons.GenericDataControl.GenericBaseModel.GenericBaseModel
    {
        /// <summary>
        /// Static, so setting it once affects every model; false by default.
        /// </summary>
        public static bool DebugAllTreeEntriesOn = false;

        private RudderData _rudderData;
        public RudderData RudderData
        {
            get => _rudderData;
            set => _rudderData = value;
        }

        public RudderBaseModel(RudderData RudderData)
        {
            _rudderData = RudderData;
        }

        public RudderBaseModel(GALDALOR.Commons.Plugin.Service.Model.CompositeConcept parent, String name) : base(parent, name)
        {
        }

        /// <summary>
        /// An entry that does not override this check shows only while debugging.
        /// </summary>
        public virtual bool IsEnabled()
        {
            return DebugAllTreeEntriesOn;
        }
    }
}
