using System;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    /// <summary>
    /// Carries the rule being edited to the event handler.
    /// </summary>
    public class RuleEditEventArgs : EventArgs
    {
        /// <summary>
        /// NOTE: this is a public field, not a property
        /// </summary>
        public Rule rule;

        public RuleEditEventArgs(Rule r)
        {
            rule = r;
        }
    }
}
