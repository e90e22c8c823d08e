namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// Indicate what action trigger the loading of RuleBaseTreeViewItems from remoting rules
    /// </summary>
    public enum RulesLoadedActionType
    {
        /// <summary>
        /// manually expand the node
        /// </summary>
        TreeViewExpand,
        /// <summary>
        /// load all the rules once double clicked
        /// </summary>
        TreeViewDoubleClick,
        /// <summary>
        /// when opening a published file
        /// </summary>
        OpenDiagram,
        /// <summary>
        /// only the current ruleset is being edited(read-only)
        /// </summary>
        EditRulebase
    };
}
