/*
 * Lists the analysis kinds, numbered 0 to 3, with All as 0.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel
{
    public enum AnalysisTypeEnum
    {
        All = 0, Prescriptive = 1, Fatigue = 2, FEA = 3
    }
}
