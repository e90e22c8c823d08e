using System;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Additional information for that relate to a "InteractionEventArgs" event. 
    /// </summary>
    public class InteractionEventArgs : EventArgs
    {
        public object Item;
        /// <summary>
        /// The constructor always overwrites this initial empty value with whatever operation
        /// string the caller passes.
        /// </summary>
        public string Operation = string.Empty;
        /// <summary>
        /// Item is untyped, so handlers must cast it according to the Operation string they
        /// receive.
        /// </summary>
        public InteractionEventArgs(string operation, object item)
        {
            Operation = operation;
            Item = item;
        }
    }

    /// <summary>
    /// Supporting data for "Rulebases loaded into the current session"  event.
    /// </summary>
    public class RulesLoadedEventArgs : EventArgs
    {
        public RulesLoadedActionType ActionType;
        public Rulebase Rulebase;
        public TreeNode ExpandedTreeNode;

        /// <summary>
        /// The constructor stores all three values as given. The fields stay public and writable,
        /// so handlers can change them.
        /// </summary>
        public RulesLoadedEventArgs(RulesLoadedActionType actionType, Rulebase rulebase, TreeNode expandedTreeNode)
        {
            ActionType = actionType;
            Rulebase = rulebase;
            ExpandedTreeNode = expandedTreeNode;
        }
    }

}
