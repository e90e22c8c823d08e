/*
 * Holds the three text values naming how results are ordered: by operating condition, text before
 * charts, or charts before text.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public struct OutputResultSequenceConstants
    {
        // Output results sequence constants
        public const string InConditionSequence = "Output results in operating condition sequence";
        public const string InTextChartSequence = "Output results in text and chart sequence";
        public const string InChartTextSequence = "Output results in chart and text sequence";
    }
}
