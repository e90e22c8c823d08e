namespace GALDALOR.Commons.Plugin.Messages
{
    /// <summary>
    /// Selection change that also flags whether the rule calculator caused it.
    /// </summary>
    public class DrawingCheckResultChanged : SelectionChanged
    {
        public bool IsChangeFromRuleCalculator { get; set; }
    }
}
