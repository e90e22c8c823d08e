/*
 * Test type for CreateMetaDataTests with a private field and no metadata attributes.
 */
namespace MT_RuleServiceLibrary_NEO.Tasks
{
    public class SomeRuleInterfaceWithNoMetaDataAttributes
    {
        private string _metaDataReference = "RowMetaData";
    }
}
