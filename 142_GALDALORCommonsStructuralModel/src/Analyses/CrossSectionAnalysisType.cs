/*
 * Kinds of cross-section analysis, with explicit values; Undefined is 0 and so the default.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public enum CrossSectionAnalysisType
    {
        Undefined = 0,
        Prescriptive = 1,
        UltimateStrength = 2,
        Fatigue = 3,
        TransverseBulkhead = 4,
        SigmaCheck = 5,
        CrossSectionStrength = 6
    }
}
