/*
 * Fixes the extreme-result record's value type to Fraction, adding nothing else.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class StrengthAnalysisExtremeRelativeResult : StrengthAnalysisExtremeResult<Fraction>
    {
    }
}
