/*
 * Key and value pair with an untyped value; a default instance holds null for both.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public struct AnalysisProperty
    {
        public string Key;
        public object Value;
    }
}
