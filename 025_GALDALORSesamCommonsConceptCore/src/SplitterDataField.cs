/*
 * A fixed string DataField named "Splitter" with an empty description, so its Title is "Splitter".
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public sealed class SplitterDataField : DataField
    {
        public const string SplitterTitle = "Splitter";

        public SplitterDataField() : base(SplitterTitle, string.Empty, typeof(string))
        {
        }
    }
}
