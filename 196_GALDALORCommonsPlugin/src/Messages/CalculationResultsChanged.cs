/*
 * Message holding three settable strings that name a function and two values.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class CalculationResultsChanged
    {
        public string FunctionName { get; set; }
        public string ValueName { get; set; }
        public string Value2Name { get; set; }
    }
}
