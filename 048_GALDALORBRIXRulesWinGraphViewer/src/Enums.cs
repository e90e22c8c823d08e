/*
 * Option values held by a rule graph control's SelectedGraphStyle and SelectedFilterType
 * properties.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public enum GraphStyle
    {
        RuleRule,
        RuleConsequent
    }
    public enum FilterType
    {
        Complete,
        Focus,
        List
    }
}
