/*
 * Lists the kinds of change a tree node event can report, each with a readable Description
 * attribute.
 */
using System.ComponentModel;

namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public enum NodeChangedType
    {
        [Description("No changes made")]
        None,
        [Description("New nodes are added")]
        Add,
        [Description("Nodes are deleted")]
        Remove,
        [Description("Nodes' contents are edited")]
        Edit
    }
}
