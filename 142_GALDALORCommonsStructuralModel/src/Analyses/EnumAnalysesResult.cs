/*
 * Pass or fail outcome of analyses; the default value is Undefined.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public enum EnumAnalysesResult
    {
        Undefined,
        Ok,
        NotOk
    };
}
