// Stand-in for the PropertyTools library (PropertyTools.Wpf.TreeListBox): the tree list that the workbench browser shows its
// concept nodes in, here a plain WPF tree view (children through the items' hierarchical templates, SelectedItem the selected node).
using System.Windows.Controls;

namespace PropertyTools.Wpf
{
    public class TreeListBox : TreeView
    {
    }
}
