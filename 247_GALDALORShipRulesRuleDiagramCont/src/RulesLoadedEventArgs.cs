/*
 * Event data for loaded rules: the kind of load action, the Rulebase from the aliased BRIX rules
 * namespace, and a TreeViewItem for the expanded node, all public fields set by the constructor.
 */
using System;
using System.Windows.Controls;
using RMS = GALDALOR.BRIX.Rules;
namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class RulesLoadedEventArgs : EventArgs
    {

        public RulesLoadedActionType ActionType;
        public RMS.Rulebase Rulebase;
        public TreeViewItem ExpandedTreeNode;
        public RulesLoadedEventArgs(RulesLoadedActionType actionType, RMS.Rulebase rulebase, TreeViewItem expandedTreeNode)
        {
            ActionType = actionType;
            Rulebase = rulebase;
            ExpandedTreeNode = expandedTreeNode;
        }
    }
}
