/*
 * Test type for CreateMetaDataTests whose ScriptId property carries Name and Description metadata
 * attributes.
 */
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace MT_RuleServiceLibrary_NEO.Tasks
{
    public class SomeRuleInterfaceWithMetaDataAttributes
    {
        private string _metaDataReference = "RowMetaData";

        [Name("Id")]
        [Description("Unique identifier")]
        public string ScriptId { get; set; }
    }
}
