/*
 * Fixes the extreme-result record's value type to Torque, adding nothing else.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class StrengthAnalysisExtremeBendingMomentResult : StrengthAnalysisExtremeResult<Torque>
    {
    }
}
