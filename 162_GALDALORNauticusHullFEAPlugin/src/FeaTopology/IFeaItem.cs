/*
 * Internal contract exposing two read-only strings, JsCode and JsName.
 */
namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    internal interface IFeaItem
    {
        string JsCode { get; }
        string JsName { get; }

    }
}
