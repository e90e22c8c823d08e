using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    /// <summary>
    /// Carries the list of selected rules to the event handler, passed without copying.
    /// </summary>
    public class RuleSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// NOTE: this is a public field, not a property
        /// </summary>
        public List<Rule> selectedRules;

        public RuleSelectionEventArgs(List<Rule> rules)
        {
            selectedRules = rules;
        }
    }
}
