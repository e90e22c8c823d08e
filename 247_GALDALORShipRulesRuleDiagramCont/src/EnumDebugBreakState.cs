namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// This enum describes wheter we break in a task or a rule, or wheather we are breaking
    /// at all.
    /// </summary>
    public enum EnumDebugBreakState
    {
        /// <summary>
        /// None means no break is active; the other values pair a start or end with a task or rule.
        /// </summary>
        None,
        TaskStart,
        TaskEnd,
        RuleStart,
        RuleEnd
    }
}
