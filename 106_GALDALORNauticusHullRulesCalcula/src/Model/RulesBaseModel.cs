/*
 * Base tree model for rules calculations that holds a RulesData object and takes its default
 * enabled state from a static flag shared by all instances.
 */
using GALDALOR.Commons.GenericDataControl.GenericBaseModel;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public class RulesBaseModel : GenericBaseModel
    {
        /// <summary>
        /// Being static, changing this affects every instance that does not override IsEnabled.
        /// </summary>
        public static bool DebugAllTreeEntriesOn = false;

        private RulesData _rulesData;
        public RulesData RulesData
        {
            get { return _rulesData; }
            set { _rulesData = value; }
        }

        public RulesBaseModel(RulesData RulesData)
        {
            _rulesData = RulesData;
        }
        /// <summary>
        /// Sets only parent and name, so RulesData stays null until the property is assigned.
        /// </summary>
        public RulesBaseModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
        public virtual bool IsEnabled()
        {
            return DebugAllTreeEntriesOn;
        }
    }

}
