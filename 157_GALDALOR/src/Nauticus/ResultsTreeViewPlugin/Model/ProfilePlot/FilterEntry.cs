/*
 * Holds one immutable key and untyped value pair for filtering.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public struct FilterEntry
    {
        public string Key { get; }
        public object Value { get; }

        public FilterEntry(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
