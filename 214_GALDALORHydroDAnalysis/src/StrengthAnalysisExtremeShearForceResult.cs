/*
 * Fixes the extreme-result record's value type to Force, adding nothing else.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class StrengthAnalysisExtremeShearForceResult : StrengthAnalysisExtremeResult<Force>
    {
    }
}
