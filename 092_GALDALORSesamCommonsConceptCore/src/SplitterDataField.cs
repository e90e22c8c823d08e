/*
 * A data field fixed to the name "Splitter", an empty description and the string type.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public sealed class SplitterDataField : DataField
    {
        public const string SplitterTitle = "Splitter";

        public SplitterDataField() : base("Splitter", string.Empty, typeof(string))
        {
        }
    }
}
