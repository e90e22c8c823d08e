/*
 * Names four action kinds as int values 0 through 3.
 */
using System.Runtime.CompilerServices;

namespace GALDALOR.BRIX.Rules.Win
{
    public enum RulesLoadedActionType : int
    {
        TreeViewExpand = 0,
        TreeViewDoubleClick = 1,
        OpenDiagram = 2,
        EditRulebase = 3
    }

}
